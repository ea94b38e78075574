/*
 * Alarm option with a sound file; both its display text and its reason return the same fixed
 * resource string, with no extra detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmBehindStopLine : AlarmWithSound
    {
        public AlarmBehindStopLine(int alarmType, string sound)
            : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmBehindStopLine;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
