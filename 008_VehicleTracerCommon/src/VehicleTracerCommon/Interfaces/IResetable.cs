/*
 * Declares a single Reset method, which IFilterElement inherits.
 */
namespace VehicleTracerCommon.Interfaces
{
    public interface IResetable
    {
        void Reset();
    }
}
