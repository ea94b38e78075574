/*
 * Identifies an object by its string id and its type.
 */
namespace VehicleTracer.Interfaces
{
    public interface IObjectInfo
    {
        string Id { get; }

        string Type { get; }
    }
}
