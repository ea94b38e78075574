/*
 * Alarm option with a sound file whose display text and reason are both the same fixed resource
 * string, with no detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmParking : AlarmWithSound
    {
        public AlarmParking(int alarmType, string sound)
            : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmParking;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
