/*
 * Holds one incident: its code, its time and its lane.
 */
using System;

namespace TrafficProcessor
{
    public class TrafficIncident
    {
        public IncidentCode Code;
        public DateTime TimeStamp;
		public string LaneId;
    }
}
