/*
 * Plays archive video for a camera setting on a control monitor, starting at a given time.
 */
namespace VehicleTracer.Interfaces
{
    using VehicleTracerCommon.Entities;
    using VehicleTracerCommon.Interfaces;

    public interface ICamViewArchVideo
    {
        void GoVideo(IControlMonitor monitor, ICamSetting camSetting, System.DateTime startTime);
    }
}
