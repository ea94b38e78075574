/*
 * Holds one period's traffic result, built by TrafficCalculator.CalculateData and stamped with
 * device and lane by ProcessingModule.
 */
using System;

namespace TrafficProcessor
{
	public class TrafficData
	{
		public string DeviceID;
        public string LaneID;

        public DateTime DataTime;
        public int DataPeriod;

        public VehicleTypesDetails Details;

        public int VehicleCount;
        public double AverageSpeed;
        public double Density;
        public double Occupancy;
    }
}
