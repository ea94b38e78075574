/*
 * Contract for a component that is started with a TrafficSetup, stopped, and sent vehicle and
 * incident signals.
 */
namespace TrafficProcessor
{
    public interface ISendTrafficSignal
    {
        void Start(TrafficSetup settings);
        void Stop();
        void SignalVehicleInOut(VehicleData vehicle);
        void SignalIncident(TrafficIncident incident);
    }
}
