/*
 * Tracer entity with no fields beyond Id, Name and Guid.
 */
namespace VehicleTracerCommon
{
    public class Right : TracerEntity
    {
        public Right()
            : base()
        { }
    }
}
