using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    /// <summary>
    /// This kind carries only its code and sound; Reason equals the display name.
    /// </summary>
    internal class AlarmViolationMarkup : AlarmWithSound
    {
        public AlarmViolationMarkup(int alarmType, string sound)
            : base(alarmType, sound)
        {
        }

        public override string ToString()
        {
            return TracerResource.AlarmViolationMarkup;
        }

        public override string Reason
        {
            get { return ToString(); }
        }
    }
}
