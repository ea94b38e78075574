// Stand-in for System.Data.OleDb.OleDbConnectionStringBuilder, which Mono's System.Data holds but does
// not implement (its constructor throws NotImplementedException). It keeps the keywords and values of
// an OLE DB connection string as the generic builder reads them. Built, internal, into the assemblies
// that read OLE DB connection strings, where it takes the place of the framework's.
using System.Data.Common;

namespace System.Data.OleDb
{
    internal sealed class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OleDbConnectionStringBuilder()
        {
        }

        public OleDbConnectionStringBuilder(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string Provider
        {
            get { return text("Provider"); }
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            get { return text("Data Source"); }
            set { this["Data Source"] = value; }
        }

        public bool PersistSecurityInfo
        {
            get { return string.Equals(text("Persist Security Info"), "true", StringComparison.OrdinalIgnoreCase); }
            set { this["Persist Security Info"] = value; }
        }

        private string text(string keyword)
        {
            object value;
            return TryGetValue(keyword, out value) ? Convert.ToString(value) : string.Empty;
        }
    }
}
