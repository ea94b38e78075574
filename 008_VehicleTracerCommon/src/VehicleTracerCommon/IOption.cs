/*
 * An option that may be empty and converts to an integer.
 */
namespace VehicleTracerCommon
{
    public interface IOption
    {
        bool IsEmpty { get; }
        int ToInt();
    }
}
