/*
 * Declares the receiving side of the data events in ISendTrafficEvents: period results, vehicles,
 * incidents and queue counts, each wrapped in ContainingEventArgs.
 */
using DRAREREX.Misc;

namespace TrafficProcessor
{
	public interface IReceiveTrafficData
	{
        void OnReceiveData(object sender, ContainingEventArgs<TrafficData> e);

        void OnVehicle(object sender, ContainingEventArgs<VehicleData> e);

        void OnIncident(object sender, ContainingEventArgs<TrafficIncident> e);

        void OnReceiveQueueCount(object sender, ContainingEventArgs<int> e);
    }
}
