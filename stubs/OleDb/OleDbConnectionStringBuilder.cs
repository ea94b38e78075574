// Stand-in for System.Data.OleDb.OleDbConnectionStringBuilder, which Mono's System.Data holds but does
// not implement (its constructor throws NotImplementedException). DRAREREXConnectionStringUtils reads
// OLE DB connection strings through it; this one keeps their keywords and values as the generic
// builder reads them. Built into the DRAREREX library, where it takes the place of the framework's.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder()
        {
        }

        public OleDbConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }
    }
}
