/*
 * Holds one detector report for a vehicle. On exit reports ProcessingModule sets VehicleType from
 * Length, and only reports with Out set are counted.
 */
using System;
using VehicleClassification;
using VehicleClassification.Categories;

namespace TrafficProcessor
{
    public class VehicleData
    {
        public string DetectorID;
        public string ZoneID;
        
		public int VehicleCounter;

		public bool Out;

        public int Speed;

        public Category VehicleType;

        public DateTime TimeStamp;

		public TimeSpan PresenceTime;

		public double Length;
    }
}
