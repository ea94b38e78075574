/*
 * Control monitor setting identified by an id and an optional slave, passing no name or ip to
 * IntellectBaseObject.
 */
using VehicleTracerCommon;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.Intellect
{
    public class ControlMonitorIntellectBaseObject : IntellectBaseObject, IControlMonitor
    {
        public ControlMonitorIntellectBaseObject(string id) : base(id, null) { }
        public ControlMonitorIntellectBaseObject(string id, string slave) : base(id, slave) { }
    }
}
