namespace PFMySQLSQLBuilderObjects
{
    /// <summary>
    /// The database a query builder dialog reads its tables from.
    /// </summary>
    public enum QueryBuilderDatabasePlatform
    {
        none,
        mySQL,
        ODBC
    }

    /// <summary>
    /// The ANSI SQL level the query builder works to.
    /// </summary>
    public enum AnsiSQLLevel
    {
        ANSI92
    }
}
