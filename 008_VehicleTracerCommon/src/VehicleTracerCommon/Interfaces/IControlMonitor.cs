namespace VehicleTracerCommon.Interfaces
{
    /// <summary>
    /// A control monitor of the core: the screen that shows cameras and their archive.
    /// </summary>
    public interface IControlMonitor : IBaseObject
    {
    }
}
