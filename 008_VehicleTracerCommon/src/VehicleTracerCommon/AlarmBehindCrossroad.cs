/*
 * Alarm option with a sound file whose display text and reason are the same fixed resource string,
 * so Reason adds no extra detail.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmBehindCrossroad : AlarmWithSound
    {
        public AlarmBehindCrossroad(int alarmType, string sound)
            : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmBehindCrossroad;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
