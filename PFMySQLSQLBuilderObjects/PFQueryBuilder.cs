/*
 * Wraps a modal query-builder form so callers can edit SQL text against a given connection. The
 * static factory builds an instance, maps the data-access platform to a query-builder platform and
 * stores the connection string and ANSI level. ShowQueryBuilder passes these three settings and
 * the starting text to a new form and returns the edited text only when the user confirms with OK.
 */
using System.Text;
using System.Windows.Forms;

using PFDataAccessObjects;

namespace PFMySQLSQLBuilderObjects
{
    public class PFQueryBuilder: ISQLBuilder
    {
        private StringBuilder _msg = new StringBuilder();
        
        private string _connectionString = string.Empty;
        /// <summary>
        /// These defaults, ODBC and ANSI92, apply when the parameterless constructor is used
        /// instead of the factory.
        /// </summary>
        private QueryBuilderDatabasePlatform _databasePlatform = QueryBuilderDatabasePlatform.ODBC;
        private AnsiSQLLevel _ansiSQLVersion = AnsiSQLLevel.ANSI92;

        #region Constructors
        public PFQueryBuilder()
        {

        }


        #endregion constructors


        #region Properties


        public string ConnectionString
        {
            //Read-Write
            get { return _connectionString; }
            set { _connectionString = value; }
        }

     
        public QueryBuilderDatabasePlatform DatabasePlatform
        {
            //Read-Write
            get { return _databasePlatform; }
            set { _databasePlatform = value; }
        }

        public AnsiSQLLevel AnsiSQLVersion
        {
            //Read-Write
            get { return _ansiSQLVersion; }
            set { _ansiSQLVersion = value; }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Delegates to the three-argument overload with ANSI92 as the SQL level.
        /// </summary>
        public static PFQueryBuilder CreateQueryBuilderObject(DatabasePlatform dbPlat, string connStr)
        {
            //creates the QueryBuilderObject
            //this object is used to edit SQl queries using the QueryBuilder
            return CreateQueryBuilderObject(dbPlat, connStr, AnsiSQLLevel.ANSI92);
        }

        public static PFQueryBuilder CreateQueryBuilderObject(DatabasePlatform dbPlat, string connStr, AnsiSQLLevel ansiLevel)
        {

            PFQueryBuilder queryBld = new PFQueryBuilder();
            // The conversion is an instance method, so it is called on the freshly built object
            // before its other settings are assigned.
            queryBld.DatabasePlatform = queryBld.ConvertDbPlatformToQueryBuilderPlatform(dbPlat);
            queryBld.ConnectionString = connStr;
            queryBld.AnsiSQLVersion = ansiLevel;

            return queryBld;

        }

        public QueryBuilderDatabasePlatform ConvertDbPlatformToQueryBuilderPlatform(DatabasePlatform dbPlat)
        {

            // The switch has a default branch, so this initial none value is always overwritten
            // and never returned.
            QueryBuilderDatabasePlatform qbPlat = QueryBuilderDatabasePlatform.none;


            switch (dbPlat)
            {
                case PFDataAccessObjects.DatabasePlatform.mySQL:
                    {
                        qbPlat = QueryBuilderDatabasePlatform.mySQL;
                        break;
                    }
                // Any platform other than mySQL maps to ODBC.
                default:
                    {
                        qbPlat = QueryBuilderDatabasePlatform.ODBC;
                        break;
                    }
            }

            return qbPlat;
        
        }

        public string ShowQueryBuilder(string queryText)
        {

            string returnQueryText = queryText;
            QueryBuilderForm qbForm = new QueryBuilderForm();
            qbForm.QueryText = queryText;
            qbForm.ConnectionString = this.ConnectionString;
            qbForm.DatabasePlatform = this.DatabasePlatform;
            qbForm.AnsiSQLVersion = this.AnsiSQLVersion;
            // The form is initialised only after the query text and all three settings have been
            // assigned to it.
            qbForm.InitQueryBuilder();
            DialogResult results = qbForm.ShowDialog();
            if (results == DialogResult.OK)
            {
                returnQueryText = qbForm.QueryText;
            }
            else
            {
                // Cancel or any other dialog result returns the caller's original text unchanged.
                returnQueryText = queryText;
            }

            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here
            // explicitly.
            qbForm.Dispose();
            qbForm = null;
            return returnQueryText;

        }

        #endregion


    }
}
