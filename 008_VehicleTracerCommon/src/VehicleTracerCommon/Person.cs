/*
 * Tracer entity that also carries the id of an assigned right.
 */
namespace VehicleTracerCommon
{
    public class Person : TracerEntity
    {
        public string RightId;
    }
}
