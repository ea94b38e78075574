/*
 * Declares a database sink that reports errors, connects and disconnects, and registers a device
 * with its lane, zone and camera position taken from DeviceLaneSettings.
 */
using VehicleClassification;
using DRAREREX.Misc;

namespace TrafficProcessor
{
    public struct DeviceLaneSettings
    {
        public string DeviceID;
        public string LaneID;
        public string ZoneID;
        public string ZoneDescription;
        public string LaneName;
        public string CamGeoPosition;
        public int CountZones;
        
    }
    public interface IDBModule : IErrorReporter
    {
        void Connect();

        void Disconnect();
        
        void SetupDeviceAndLane( DeviceLaneSettings settings );
    }
}
