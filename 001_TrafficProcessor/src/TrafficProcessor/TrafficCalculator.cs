/*
 * Collects one period's vehicle exit reports and turns them into a TrafficData result. Each
 * exiting vehicle with a speed in range is counted and its presence time added. When accumulation
 * is on, classified vehicles also feed per-category and overall speed accumulators. CalculateData
 * derives average speed, density and occupancy from these totals and the seconds since
 * construction or SetStartTime.
 */
using System;
using System.Collections.Generic;
using VehicleClassification;
using VehicleClassification.Categories;

namespace TrafficProcessor
{
	public class TrafficCalculator
	{
        public TrafficCalculator(bool accumulateData)
        {
            _accumulateData = accumulateData;
        }

        public void AccumulateVehicleData(VehicleData vehicle)
        {
            if (vehicle.Out)
            {
                vehicleOut(vehicle);
            }
        }

        public TrafficData CalculateData(TrafficSetup settings)
        {
            TrafficData data = new TrafficData();
            // When _allVehicles.Count is 4 or less (for example 3), traffic_free_speed is used
            // instead of the measured average.
            data.AverageSpeed = (_allVehicles.Count > VEHICLE_LIMIT) ? _allVehicles.AverageSpeed : settings.traffic_free_speed;
            // VehicleCount comes from _allVehicles, which is fed only for classified vehicles
            // while accumulating; density uses _vehicleCount, which counts every accepted vehicle.
            data.VehicleCount = _allVehicles.Count;
            data.Details = getDetails(data.AverageSpeed);
			if (settings.classification != null)
			{
				data.Details.ClassificationName = settings.classification.Name;
			}
            
            // Example: 30 vehicles over 60 seconds at an average speed of 60 gives 30*3600/60/60 =
            // 30; otherwise Density stays 0.
            if(Peek>0 && data.AverageSpeed>0)
                data.Density = 1.0 * _vehicleCount * SECONDS_IN_HOUR / Peek / data.AverageSpeed;
            data.Occupancy = Occupancy;

            data.DataTime = DateTime.UtcNow;
            data.DataPeriod = settings.time_to_peek;
            
            return data;
        }

        public void SetStartTime(DateTime time)
        {
        	_startTime = time;
        }

        public double Occupancy
        {
            get
            {
                // Example: 15 seconds of total presence over a 60-second period gives 25.
                return (Peek > 0) ? (_overallPresence.TotalSeconds * PERCENTS / Peek) : 0;
            }
        }

        public int VehicleCounter 
        {
            get
           {
               return _vehicleCount;
           }
        }

        private void vehicleOut(VehicleData vehicle)
        {
            // A speed of 0 or less, or 250 or more, drops the vehicle entirely, including its
            // count and presence time.
            if (vehicle.Speed > 0 && vehicle.Speed < SPEED_LIMIT)
            {
                _vehicleCount++;
                _overallPresence += vehicle.PresenceTime;
                //fill the dictionary
                if (_accumulateData && vehicle.VehicleType != null)
                {
                    if (!_accumulators.ContainsKey(vehicle.VehicleType))
                    {
                        _accumulators[vehicle.VehicleType] = new VehicleAccumulator();
                    }

                    _accumulators[vehicle.VehicleType].AccumulateSpeed(vehicle.Speed);
                    _allVehicles.AccumulateSpeed(vehicle.Speed);
                }
            }
        }

    	#region private

    	private double Peek
    	{
    		// Measured at the moment of the call in local time, so the period keeps growing until
    		// a new calculator replaces this one.
    		get { return (DateTime.Now - _startTime).TotalSeconds; }
    	}

        private VehicleTypesDetails getDetails(double defaultSpeed)
        {
            VehicleTypesDetails details = new VehicleTypesDetails();
            details.VehicleTypes = new List<VehicleTypeData>();

			foreach (Category cat in _accumulators.Keys)
            {
				VehicleAccumulator acc = _accumulators[cat];

                VehicleTypeData vtData = new VehicleTypeData();
				vtData.Name = cat.Name;
				vtData.Count = acc.Count;
                // A category with 4 or fewer vehicles takes the overall average speed passed in.
                vtData.AverageSpeed = (vtData.Count > VEHICLE_LIMIT) ? acc.AverageSpeed : defaultSpeed;

                details.VehicleTypes.Add(vtData);
            }

            return details;
        }
		
        #region constants

    	private const int SECONDS_IN_HOUR = 3600;

    	private const int PERCENTS = 100;

    	private const int SPEED_LIMIT = 250;

    	private const int VEHICLE_LIMIT = 4;

        #endregion
        
        #endregion
		
        private int _vehicleCount;
        private TimeSpan _overallPresence;
    	private bool _accumulateData;

		private Dictionary<Category, VehicleAccumulator> _accumulators = new Dictionary<Category, VehicleAccumulator>();
        private VehicleAccumulator _allVehicles = new VehicleAccumulator();
		private DateTime _startTime = DateTime.Now;
	}
}
