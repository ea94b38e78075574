using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace DRAREREX.Misc
{
    /// <summary>
    /// Various utility methods for converting/manipulating connection strings.
    /// </summary>
    public static class DRAREREXConnectionStringUtils
    {
        /// <summary>
        /// Convert an OleDb connection string to an SqlClient connection string.
        /// </summary>
        public static string Oledb2Sql(string oledbConnectionString)
        {
            // NOTE: All this code does is remove the Provider= keyword. The
            // rest are fairly standard.
            //
            OleDbConnectionStringBuilder ole = new OleDbConnectionStringBuilder(oledbConnectionString);
            // Round-tripping through both builders also normalizes keyword spelling;
            // SqlConnectionStringBuilder throws on keywords it does not know.
            SqlConnectionStringBuilder sql = new SqlConnectionStringBuilder(RemoveProvider(ole.ConnectionString));

            return sql.ConnectionString;
        }

        /// <summary>
        /// Convert a SqlClient connection string to an OleDb connection string.
        /// </summary>
        public static string Sql2Oledb(string sqlConnectionString)
        {
            // NOTE: All this code does is add the Provider= keyword, so ADO.NET
            // knows which data access API to use with our provider.
            SqlConnectionStringBuilder sql = new SqlConnectionStringBuilder(sqlConnectionString);
            // Provider is added via the generic builder first so the OleDb builder accepts the
            // string.
            OleDbConnectionStringBuilder ole = new OleDbConnectionStringBuilder(SetValue(sql.ConnectionString, "Provider", "SQLOLEDB.1"));

            return ole.ConnectionString;
        }

        /// <summary>
        /// Set the "Asynchronous Processing = true" in the connection string.
        /// </summary>
        /// <remarks>Only applies to SqlClient.</remarks>
        public static string Async(string connectionString)
        {
            // This keyword is recognized by SqlClient; the generic builder stores it without
            // checking.
            return SetValue(connectionString, "Asynchronous Processing", true);
        }

        /// <summary>
        /// Set the "Connection Timeout" keyword in the connection string.
        /// </summary>
        /// <remarks>Only applies to SqlClient.</remarks>
        public static string Timeout(string connectionString, int value)
        {
            return SetValue(connectionString, "Connection Timeout", value);
        }

        /// <summary>
        /// Set the MutlipleActiveResultSets = true in the connection string.
        /// </summary>
        /// <remarks>Only applies to SqlClient.</remarks>
        public static string MARS(string connectionString)
        {
            return SetValue(connectionString, "MultipleActiveResultSets", true);
        }

        /// <summary>
        /// Remove the Provider= keyword from the connection string.
        /// </summary>
        /// <remarks>Only applies to OleDb.</remarks>
        public static string RemoveProvider(string connectionString)
        {
            return RemoveValue(connectionString, "Provider");
        }

        /// <summary>
        /// Add or replace any keyword=value pair in the connection string.
        /// </summary>
        public static string SetValue(string connectionString, string keyword, object value)
        {
            // The generic builder keeps any keyword without validation; an existing key is
            // replaced regardless of case.
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = connectionString;
            cs[keyword] = value;

            return cs.ToString();
        }

        /// <summary>
        /// Get the value in the connection string of the given keyword.  
        /// Returns null if the keyword does not exist.
        /// </summary>
        public static object GetValue(string connectionString, string keyword)
        {
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = connectionString;

            // A missing keyword leaves value as null.
            object value;
            cs.TryGetValue(keyword, out value);
            return value;
        }

        /// <summary>
        /// Removes a keyword and its value if it exists in the connection string.
        /// </summary>
        public static string RemoveValue(string connectionString, string keyword)
        {
            DbConnectionStringBuilder cs = new DbConnectionStringBuilder();
            cs.ConnectionString = connectionString;

            if (!string.IsNullOrEmpty(keyword))
            {
                // Removing a keyword that is not there is a no-op.
                cs.Remove(keyword);
            }
            return cs.ToString();
        }
    }
}
