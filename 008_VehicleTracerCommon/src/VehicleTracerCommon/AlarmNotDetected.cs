/*
 * Alarm option with a sound file whose display text and reason are both one fixed resource string
 * with no added detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmNotDetected : AlarmWithSound
    {
        public AlarmNotDetected(int alarmType, string sound) : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmNotDetected;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
