/*
 * Manual alarm without sound. Its display text is a fixed resource string, and its reason joins a
 * caption with the operator name, which may be null.
 */
using VehicleTracerCommon.GUI;

namespace VehicleTracerCommon
{
    internal class AlarmManual : Alarm
    {
        private string _operatorName;

        public AlarmManual(int alarmType, string operatorName) : base(alarmType)
        {
            _operatorName = operatorName;
        }

        public override string ToString()
        {
            return TracerResource.AlarmManual;
        }

        public override string Reason
        {
            get { return FormatReason(TracerResource.ManualAlarmString, _operatorName); }
        }
    }
}
