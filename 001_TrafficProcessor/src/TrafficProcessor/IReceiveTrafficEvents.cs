/*
 * Declares handlers matching the OnStarted, OnRestarted, OnStopped and OnError events of
 * ISendTrafficEvents.
 */
using System;
using DRAREREX.Misc;

namespace TrafficProcessor
{
	public interface IReceiveTrafficEvents
	{
		void OnStarted( object sender, EventArgs e );

		void OnRestarted( object sender, EventArgs e );

		void OnStopped( object sender, EventArgs e );

	    void OnError(object sender, ContainingEventArgs<Exception> e);
	}
}
