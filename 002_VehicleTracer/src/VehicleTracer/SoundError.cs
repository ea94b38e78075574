/*
 * Error record for a sound path. The Key embeds the path, for example "SOUND_alarm.wav", so each
 * distinct path is tracked as its own active error.
 */
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;
using DRAREREX.Misc;
using VehicleTracer.GUI;

namespace VehicleTracer
{
	internal class SoundError : ErrorRecord
	{
		private const string KEY = "SOUND";

		private string _sound = null;
		public SoundError(string sound)
		{
			_sound = sound;
		}

		public override string ToString()
		{
			return string.Format("{0}: {1}", Resource1.IncorrectSoundPath, _sound);
		}

		public override string Key
		{
			get
			{
				return string.Format("{0}_{1}", KEY, _sound);
			}
		}
	}
}
