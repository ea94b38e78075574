namespace VehiclePlateSearch.Misc
{
    /// <summary>
    /// The database settings of this run: the command timeout in seconds, which the start takes
    /// from the search settings (PlateSearchSettings.DatabaseTimeout).
    /// </summary>
    public class DatabaseSettings
    {
        public static DatabaseSettings Instance { get; } = new DatabaseSettings();

        public int Timeout { get; set; } = 30;
    }
}
