/*
 * Holds branding constants: product and company names, registry key paths, a database name with
 * its default password, and service names. The second registry path extends the first by one key.
 */
using OEM;

namespace OEM
{
    /// <summary>
    /// Class contains information about OEM
    /// </summary>
    public static class OemInfo
    {
        public const string ProductBaseName = "Obvetix PSIM";
        public const string UninstallRegProductKey = "PSIM";
        public const string SQLDataBaseName = "psim";
        public const string CompanyName = "NorviVio";
        public const string SOFTWARE_DRAREREX = @"SOFTWARE\NorviVio";
        public const string SOFTWARE_DRAREREX_INTELLECT = @"SOFTWARE\NorviVio\PSIM";
        public const string DefaultSQLDatabasePassword = @"<DEFAULT_DB_PASSWORD>";
        public const string VmsServiceName = @"PSIMRunSrv";
        public const string ElasticsearchServiceName = "psim-title-indexer";
    }
}
