/*
 * Settings for one searchable database: sound, connection string, active flag, background colour
 * as an int, table and address.
 */
namespace VehicleTracerCommon
{
    public class SearchDatabase : TracerEntity
    {
        public string SoundFile;
        public string ConnectionString;
        public bool IsActive;
        public int BackgrounColor;
        public string Table;
        public bool IsAllRights;
        public string IpAddress { get; set; }
    }
}
