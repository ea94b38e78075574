/*
 * Keeps a history of reported errors plus the latest record for each Key as the active set, and
 * uses that set to decide whether a new report is worth storing. Add appends to the history and
 * replaces the active entry. Clear drops keys whose latest status is None, together with all their
 * history, and hides what remains. Status reports the highest active status.
 */
using System;
using System.Collections.Generic;

using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;
using DRAREREX.Misc;

namespace VehicleTracer
{
	internal class ErrorsList : IErrorsList
	{
		private List<IErrorRecord> _errors = new List<IErrorRecord>();
		private Dictionary<string, IErrorRecord> _activeErrors = new Dictionary<string, IErrorRecord>();

		/// <summary>
		/// A first report for a key is stored only if its status is not None; a repeat report is
		/// stored only if IsChanged says it differs from the active one.
		/// </summary>
		public void Add(IErrorRecord error)
		{
			if (error != null)
			{
                bool isAdd = false;
                IErrorRecord activeError = GetActiveError(error);
				if (activeError != null)
				{
                    isAdd = error.IsChanged(activeError);
                }
                else
                {
                    isAdd = error.Status != ErrorStatus.None;
                }

                if (isAdd)
                    addError(error);
			}
		}

		public void Clear()
		{
			var keysForRemove = new List<string>();
			foreach (var key in _activeErrors.Keys)
			{
				if (_activeErrors[key].Status == ErrorStatus.None)
					keysForRemove.Add(key);
			}

			// remove fixed errors
			keysForRemove.ForEach(key => { _activeErrors.Remove(key); });

			// remove fixed active error from error list
			_errors.RemoveAll(rec => { return GetActiveError(rec) == null; });

			// hide error in list
			_errors.ForEach(rec => { rec.IsHidden = true; });
			CSU.Call(this, OnChange);
		}
		public ErrorStatus Status
		{
			get
			{
				// Relies on the ordering of ErrorStatus values; with no active errors the result
				// is None.
				ErrorStatus current = ErrorStatus.None;
				foreach (var error in _activeErrors.Values)
				{
					if (error.Status > current)
						current = error.Status;
				}
				return current;
			}
		}


		public IErrorRecord GetActiveError(IErrorRecord error)
		{
			if (error != null)
			{
				string key = error.Key;
				if (_activeErrors.ContainsKey(key))
				{
					return _activeErrors[key];
				}
			}
			return null; ;
		}
		public IEnumerable<IErrorRecord> Errors { get { return _errors; } }
		public int Count { get { return _errors.Count; } }

		#region ITransport implementation
		public event EventHandler OnChange = null;
		#endregion

		private void addError(IErrorRecord error)
		{
			if (error != null)
			{
				_activeErrors[error.Key] = error;
				_errors.Add(error);
				CSU.Call(this, OnChange);
			}
		}
	}
}
