/*
 * Holds the camera settings, control monitor type and start time, all set once in the constructor
 * and exposed through properties with private setters.
 */
namespace VehicleTracer
{
    using System;
    using VehicleTracerCommon;
    using VehicleTracerCommon.Interfaces;

    /// <summary>
    /// What the control monitor shows for a message's video archive: its cameras and the time.
    /// </summary>
    public class MessageVideoArchInfo
    {
        public MessageVideoArchInfo(ICamSetting cam, ICamSetting secondaryCam, ICamSetting[] slaveCams,
            TracerClientSettings.ControlMonitorType controlMonitor, DateTime startTime)
        {
            Cam = cam;
            SecondaryCam = secondaryCam;
            // A null slave camera array becomes an empty one, so readers can loop over
            // SydelixSlaveCams without a null check.
            SydelixSlaveCams = slaveCams ?? new ICamSetting[0];
            ControlMonitor = controlMonitor;
            StartTime = startTime;
        }

        public ICamSetting Cam { get; private set; }
        public ICamSetting SecondaryCam { get; private set; }
        public ICamSetting[] SydelixSlaveCams { get; private set; }
        public TracerClientSettings.ControlMonitorType ControlMonitor { get; private set; }
        public DateTime StartTime { get; private set; }
    }
}
