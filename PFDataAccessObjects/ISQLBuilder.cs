namespace PFDataAccessObjects
{
    /// <summary>
    /// A query editor that works against the database named by ConnectionString.
    /// </summary>
    public interface ISQLBuilder
    {
        string ConnectionString { get; set; }

        /// <summary>
        /// Lets the user edit queryText and returns the text to use.
        /// </summary>
        string ShowQueryBuilder(string queryText);
    }
}
