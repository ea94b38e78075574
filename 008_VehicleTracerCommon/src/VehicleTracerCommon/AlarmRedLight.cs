/*
 * Red-light alarm with sound that also keeps when the red light came on and an interval value from
 * the message; its display text and reason are the same resource string.
 */
using System;

using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmRedLight : AlarmWithSound
    {
        public AlarmRedLight(int alarmType, DateTime redLightOnTimestamp, int redLightOnInterval, string sound)
            : base(alarmType, sound)
        {
            RedLightOnInterval = redLightOnInterval;
            RedLightOnTimestamp = redLightOnTimestamp;
        }

        /// <summary>
        /// The factory sets this to -1 when no message was given.
        /// </summary>
        public int RedLightOnInterval { get; protected set; } 

        public DateTime RedLightOnTimestamp { get; protected set; }

        public override string ToString()
        {
            return TracerResource.AlarmRedLight;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
