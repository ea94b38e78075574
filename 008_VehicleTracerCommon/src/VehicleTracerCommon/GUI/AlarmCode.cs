namespace VehicleTracerCommon.GUI
{
    /// <summary>
    /// Alarm codes that the display sets itself.
    /// </summary>
    public enum AlarmCode
    {
        NOT_DETECTED_RECEIVED = AlarmFactory.EAlarmType.NOT_DETECTED
    }
}
