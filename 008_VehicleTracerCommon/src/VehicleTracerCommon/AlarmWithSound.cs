/*
 * Adds an optional sound file to an alarm; IsSoundPresent is false when the file name is null or
 * empty.
 */
namespace VehicleTracerCommon
{
    internal class AlarmWithSound : Alarm, IAlarmWithSound, IOption
    {
        public AlarmWithSound(int alarmType, string soundFile) : base(alarmType)
        {
            Sound = soundFile;
        }

        public string Sound { get; protected set; }
        public bool IsSoundPresent { get { return !string.IsNullOrEmpty(Sound); } }
    }
}
