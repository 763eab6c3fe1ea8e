using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace PFDataAccessObjects
{
    /// <summary>
    /// One connection to a database: open it, run SQL text through it as given, then close it.
    /// </summary>
    public class PFDatabase
    {
        private DatabasePlatform _dbPlatform;
        private string _connectionString = string.Empty;
        private DbConnection _connection = null;

        public PFDatabase(DatabasePlatform dbPlatform)
        {
            _dbPlatform = dbPlatform;
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value; }
        }

        /// <summary>
        /// SqlServer connects through System.Data.SqlClient; no other platform has a provider here.
        /// </summary>
        public void OpenConnection()
        {
            switch (_dbPlatform)
            {
                case DatabasePlatform.SqlServer:
                    {
                        _connection = new SqlConnection(_connectionString);
                        break;
                    }
                default:
                    {
                        throw new NotSupportedException("No database provider for platform " + _dbPlatform.ToString());
                    }
            }
            _connection.Open();
        }

        /// <summary>
        /// The reader must be closed before another command runs on this connection.
        /// </summary>
        public DbDataReader RunQueryDataReader(string sqlText, CommandType commandType)
        {
            return CreateCommand(sqlText, commandType).ExecuteReader();
        }

        /// <summary>
        /// Returns the number of rows the statement changed.
        /// </summary>
        public int RunNonQuery(string sqlText, CommandType commandType)
        {
            return CreateCommand(sqlText, commandType).ExecuteNonQuery();
        }

        public void CloseConnection()
        {
            _connection.Close();
        }

        private DbCommand CreateCommand(string sqlText, CommandType commandType)
        {
            DbCommand cmd = _connection.CreateCommand();
            cmd.CommandText = sqlText;
            cmd.CommandType = commandType;
            return cmd;
        }
    }
}
