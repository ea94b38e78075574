/*
 * Shared string constants for product naming, registry key paths, the SQL database name and
 * password, and Windows service names; every member is const, so its value is compiled into each
 * assembly that reads it.
 */
namespace OEM {

public static class OemInfo
{
    public const string ProductBaseName = "Obvetix PSIM";

    public const string UninstallRegProductKey = "PSIM";

    public const string SQLDataBaseName = "psim";

    public const string CompanyName = "NorviVio";

    public const string SOFTWARE_DRAREREX = "SOFTWARE\\NorviVio";

    /// <summary>
    /// Registry path nested one level below SOFTWARE_DRAREREX; the doubled backslashes are C#
    /// escapes for a single separator.
    /// </summary>
    public const string SOFTWARE_DRAREREX_INTELLECT = "SOFTWARE\\NorviVio\\PSIM";

    public const string DefaultSQLDatabasePassword = "<database-password>";

    public const string VmsServiceName = "PSIMRunSrv";

    public const string ElasticsearchServiceName = "psim-title-indexer";
}
}
