/*
 * Speed alarm with sound that keeps the measured speed and whether it is in mph; its display text
 * is a fixed resource string.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmSpeed : AlarmWithSound
    {
        public double Speed { get; protected set; }
        public bool SpeedUnitsMPH { get; protected set; }

        public AlarmSpeed(int alarmType, double speed, bool speedUnitsMPH, string sound)
            : base(alarmType, sound)
        {
            Speed = speed;
            SpeedUnitsMPH = speedUnitsMPH;
        }

        public override string ToString()
        {
            return TracerResource.AlarmSpeed;
        }

        public override string Reason
        {
            // Reason is the speed caption joined with SpeedFormatter's text for the stored speed
            // and unit flag.
            get { return FormatReason(TracerResource.SpeedString, SpeedFormatter.Format(Speed, SpeedUnitsMPH)); }
        }
    }
}
