/*
 * Alarm option with a sound file; its display text and reason are the same fixed resource string,
 * so Reason adds no detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmOncomingLane : AlarmWithSound
    {
        public AlarmOncomingLane(int alarmType, string sound)
            : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmOncomingLane;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
