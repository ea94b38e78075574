/*
 * String constants for product naming, registry key paths, the SQL database name and password, and
 * service names. Being consts, they are compiled into calling assemblies, so changing one requires
 * rebuilding those callers.
 */
namespace OEM
{
    static public class OemInfo
    {
        public const string
            ProductBaseName = @"Obvetix PSIM",
            UninstallRegProductKey = @"PSIM",
            SQLDataBaseName = "psim",
            CompanyName = (@"NorviVio"),
            SOFTWARE_DRAREREX = @"SOFTWARE\NorviVio",
            SOFTWARE_DRAREREX_INTELLECT = @"SOFTWARE\NorviVio\PSIM",
            DefaultSQLDatabasePassword = @"<default-db-password>",
            VmsServiceName = @"PSIMRunSrv",
            ElasticsearchServiceName = @"psim-title-indexer";
    }
}
