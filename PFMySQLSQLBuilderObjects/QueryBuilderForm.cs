using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Windows.Forms;

using MySqlConnector;

namespace PFMySQLSQLBuilderObjects
{
    /// <summary>
    /// Dialog that edits one query's text beside the list of the database's tables. OK keeps the
    /// edited text in QueryText; Cancel leaves QueryText as it was given.
    /// </summary>
    public partial class QueryBuilderForm : Form
    {
        private string _queryText = string.Empty;
        private string _connectionString = string.Empty;
        private QueryBuilderDatabasePlatform _databasePlatform = QueryBuilderDatabasePlatform.ODBC;
        private AnsiSQLLevel _ansiSQLVersion = AnsiSQLLevel.ANSI92;

        public QueryBuilderForm()
        {
            InitializeComponent();
        }

        #region Properties

        public string QueryText
        {
            get { return _queryText; }
            set { _queryText = value; }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        public QueryBuilderDatabasePlatform DatabasePlatform
        {
            get { return _databasePlatform; }
            set { _databasePlatform = value; }
        }

        public AnsiSQLLevel AnsiSQLVersion
        {
            get { return _ansiSQLVersion; }
            set { _ansiSQLVersion = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Shows QueryText and the tables of the database that ConnectionString names; an empty
        /// ConnectionString lists no tables.
        /// </summary>
        public void InitQueryBuilder()
        {
            this.Text = "Query Builder - " + _databasePlatform.ToString() + " - " + _ansiSQLVersion.ToString();
            txtQuery.Text = _queryText;
            lstTables.Items.Clear();
            if (_connectionString.Length == 0)
            {
                return;
            }

            using (DbConnection conn = CreateConnection())
            {
                conn.Open();
                DbCommand cmd = conn.CreateCommand();
                cmd.CommandText = "select TABLE_SCHEMA, TABLE_NAME from INFORMATION_SCHEMA.TABLES order by TABLE_SCHEMA, TABLE_NAME";
                using (DbDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        lstTables.Items.Add(reader.GetString(0) + "." + reader.GetString(1));
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        private DbConnection CreateConnection()
        {
            if (_databasePlatform == QueryBuilderDatabasePlatform.mySQL)
            {
                return new MySqlConnection(_connectionString);
            }
            return new OdbcConnection(_connectionString);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            _queryText = txtQuery.Text;
            this.DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
