/*
 * Writer contract for traffic data, incidents and lane settings, inheriting IErrorReporter's
 * error-reporting members.
 */
using DRAREREX.Misc;

namespace TrafficProcessor
{
    interface ITrafficDBWriter : IErrorReporter
    {
        void Connect();
        void Disconnect();
        void WriteTrafficData(TrafficData data);
        void WriteTrafficIncident(TrafficIncident data);
        void WriteDeviceLaneSettings(DeviceLaneSettings settings);
    }
}
