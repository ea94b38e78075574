/*
 * Holds messages the action rejected, keyed by Id, and retries them each time a new message is
 * accepted.
 */
using System;
using System.Collections.Generic;

using VehicleTracerCommon;
using DRAREREX.Misc;

namespace VehicleTracer
{
	internal class WaitingStorage
	{
		private Predicate<ITracerMessage> _action = null;
		private TimeSpan _keepTime;
		private Dictionary<string, ITracerMessage> _storage = new Dictionary<string, ITracerMessage>();

		public WaitingStorage(Predicate<ITracerMessage> action, TimeSpan keepTime)
		{
			_action = ParameterHelper.CheckNull(action);
			_keepTime = keepTime;
		}

		public void Push(ITracerMessage message)
		{
			try
			{
				// A rejected message whose Id is already waiting makes Dictionary.Add throw; the
				// exception is traced and the new message is dropped.
				if (_action(message))
					checkOthers();
				else
					_storage.Add(message.Id, message);
			}
			catch (Exception ex)
			{
				ExceptionHelper.Trace(ex);
			}
		}

		// retry the waiting messages, drop the handled and the outdated ones
		private void checkOthers()
		{
			DateTime now = DateTime.Now;
			var keysForRemove = new List<string>();
			foreach (var item in _storage)
			{
				try
				{
					// With a 120-second keep time, a message 130 s old is dropped without a retry;
					// a retry that throws also drops it.
					if (now - item.Value.IncomingTime < _keepTime && !_action(item.Value))
						continue;
				}
				catch (Exception ex)
				{
					ExceptionHelper.Trace(ex);
				}
				keysForRemove.Add(item.Key);
			}

			keysForRemove.ForEach(id => { _storage.Remove(id); });
		}
	}
}
