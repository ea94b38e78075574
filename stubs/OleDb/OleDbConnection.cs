// Stand-in for System.Data.OleDb.OleDbConnection, which Mono leaves unimplemented: a connection to
// SQL Server given by an OLE DB connection string, opened through SqlClient. The keywords that only
// OLE DB knows (Provider, DataTypeCompatibility) are left out of the SqlClient string. Built,
// internal, into the assemblies that open OLE DB connections.
using System.Data.SqlClient;

namespace System.Data.OleDb
{
    internal sealed class OleDbConnection : IDisposable
    {
        private readonly OleDbConnectionStringBuilder _builder;
        private readonly SqlConnection _connection;

        public OleDbConnection(string connectionString)
        {
            _builder = new OleDbConnectionStringBuilder(connectionString);
            var sql = new OleDbConnectionStringBuilder(connectionString);
            sql.Remove("Provider");
            sql.Remove("DataTypeCompatibility");
            _connection = new SqlConnection(sql.ConnectionString);
        }

        public string Database { get { return _connection.Database; } }
        public string DataSource { get { return _builder.DataSource; } }
        public string Provider { get { return _builder.Provider; } }
        public ConnectionState State { get { return _connection.State; } }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
