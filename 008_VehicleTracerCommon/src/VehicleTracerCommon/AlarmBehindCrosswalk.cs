/*
 * Alarm option with a sound file; its display text and reason are one fixed resource string, so
 * Reason carries no extra detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmBehindCrosswalk : AlarmWithSound
    {
        public AlarmBehindCrosswalk(int alarmType, string sound) : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmBehindCrosswalk;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
