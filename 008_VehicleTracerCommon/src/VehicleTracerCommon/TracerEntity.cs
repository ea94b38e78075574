/*
 * Base record with id, name and guid text; ToString returns the name, which may be null.
 */
using System;

namespace VehicleTracerCommon
{
    public class TracerEntity
    {
        public string Id;
        public string Name;
        public string Guid;
        public override string ToString()
        {
            return Name;
        }
    }
}
