/*
 * Declares the events a traffic source raises: lifecycle changes, errors through IErrorReporter,
 * period data, vehicles, incidents and queue counts.
 */
using System;
using DRAREREX.Misc;

namespace TrafficProcessor
{
	public interface ISendTrafficEvents : IErrorReporter
	{
		event EventHandler OnStarted;

		event EventHandler OnRestarted;

		event EventHandler OnStopped;

		event ContainingEventHandler<TrafficData> OnSendData;

		event ContainingEventHandler<VehicleData> OnVehicle;

        event ContainingEventHandler<TrafficIncident> OnIncident;

        event ContainingEventHandler<int> OnSendQueueCount;
	}
}
