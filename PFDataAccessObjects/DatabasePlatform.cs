namespace PFDataAccessObjects
{
    /// <summary>
    /// The database products a connection can be made to.
    /// </summary>
    public enum DatabasePlatform
    {
        SqlServer,
        mySQL
    }
}
