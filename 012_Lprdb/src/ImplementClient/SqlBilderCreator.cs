/*
 * Chooses the SQL builder for a connection string by testing it for known provider names in a
 * fixed order: Jet or ACE first, then Oracle, and Microsoft SQL Server for anything else.
 */
using System;
using Lprdb;
using Lprdb.InterfaceClient;

namespace Lprdb.ImplementClient
{
    internal class SqlBilderCreator
    {
        public static ISqlBuilder CreateSqlBuilder(string connectionString)
        {
            // Order matters: IsMsSql accepts every non-empty string, so it has to come last. A
            // null or empty string throws ArgumentNullException from IsJet40.
            if (IsJet40(connectionString))
                return new Jet40BaseSqlBuilder();
            if (IsOracle(connectionString))
                return new OracleBaseSqlBuilder();
            if (IsMsSql(connectionString))
                return new MsSQLBaseSqlBuilder();
            throw new NotSupportedException("connectionString");
        }

        /// <summary>
        /// Проверка базы данных на формат старого Access-a.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool IsJet40(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            // These are case-sensitive substring tests, so a provider name written in other casing
            // is not recognized.
            return (connectionString.IndexOf("Microsoft.Jet.OLEDB.4.0") != -1) ||
                connectionString.IndexOf("Microsoft.ACE.OLEDB") != -1;
        }

        /// <summary>
        /// Проверка базы данных на формат Oracle.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool IsOracle(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            // Any one of the four provider markers is enough.
            return (connectionString.IndexOf("Provider=OraOLEDB") != -1) ||
                (connectionString.IndexOf("DRIVER={Oracle") != -1) ||
                (connectionString.IndexOf("MSDAORA") != -1) || 
                connectionString.IndexOf("DRIVER={Microsoft ODBC for Oracle}") != -1;
        }

        /// <summary>
        /// Проверка базы данных на формат Microsoft SQL.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool IsMsSql(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString))
                throw new ArgumentNullException("connectionString");

            // Any non-empty connection string counts as Microsoft SQL Server.
            return true;
        }
    }
}
