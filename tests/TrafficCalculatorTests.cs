/*
 * Feeds hand-built VehicleData records to TrafficCalculator and checks the TrafficData that
 * CalculateData derives from them with a TrafficSetup: vehicle count, averaged speed, density,
 * occupancy and the per-category details. The setup's classification splits vehicles at length 6
 * into Car and Truck. Out classifies each vehicle by its length through FindCategory before it is
 * accumulated, so the details can be grouped by category.
 */
using System;
using System.Collections.Generic;
using TrafficProcessor;
using VehicleClassification.Categories;
using Xunit;

namespace Tests
{
    public class TrafficCalculatorTests
    {
        private static TrafficSetup Settings()
        {
            var classification = new Classification
            {
                Name = "Standard",
                Categories = new List<Category> { new Category { Name = "Car", To = 6 }, new Category { Name = "Truck", From = 6, To = 50 } }
            };
            return new TrafficSetup { traffic_free_speed = 55, time_to_peek = 60, classification = classification };
        }

        private static VehicleData Out(int speed, double length, TrafficSetup settings)
        {
            // A PresenceTime of 1 s for each vehicle is what gives the occupancy checked below.
            return new VehicleData { Out = true, Speed = speed, Length = length, PresenceTime = TimeSpan.FromSeconds(1), VehicleType = settings.classification.FindCategory(length) };
        }

        [Fact]
        public void FewVehiclesGiveTheFreeSpeedAndOutOfRangeSpeedsAreDropped()
        {
            var settings = Settings();
            var calculator = new TrafficCalculator(true);
            calculator.AccumulateVehicleData(Out(30, 4, settings));
            // Of these four records only the first is counted: speeds 0 and 250 are dropped, and a
            // record with Out false is not a passage.
            calculator.AccumulateVehicleData(Out(0, 4, settings));
            calculator.AccumulateVehicleData(Out(250, 4, settings));
            calculator.AccumulateVehicleData(new VehicleData { Out = false, Speed = 30 });

            var data = calculator.CalculateData(settings);

            Assert.Equal(1, data.VehicleCount);
            // A single vehicle is too few to average, so the result is traffic_free_speed, 55, and
            // the Car type takes the same value.
            Assert.Equal(55, data.AverageSpeed);
            Assert.Equal("Standard", data.Details.ClassificationName);
            Assert.Equal(55, data.Details.VehicleTypes[0].AverageSpeed);
        }

        [Fact]
        public void DensityAndOccupancyFollowThePeriod()
        {
            var settings = Settings();
            var calculator = new TrafficCalculator(true);
            // The period runs from this start time to CalculateData, about 60 s, and divides the
            // counts for density and occupancy.
            calculator.SetStartTime(DateTime.Now.AddSeconds(-60));
            for (int i = 0; i < 10; i++)
                calculator.AccumulateVehicleData(Out(50 + i, i < 3 ? 12 : 4, settings));

            var data = calculator.CalculateData(settings);

            // Interquartile mean of 50..59: 52..57.
            Assert.Equal(54.5, data.AverageSpeed);
            // 10 vehicles in 60 s is 600 an hour, at 54.5 km/h.
            Assert.Equal(600 / 54.5, data.Density, 1);
            // 10 s of presence in 60 s.
            Assert.Equal(100.0 * 10 / 60, data.Occupancy, 1);
            Assert.Equal(new[] { "Truck", "Car" }, data.Details.VehicleTypes.ConvertAll(t => t.Name));
            Assert.Equal(3, data.Details.VehicleTypes[0].Count);
            // Too few trucks to average: they take the speed of all vehicles.
            Assert.Equal(54.5, data.Details.VehicleTypes[0].AverageSpeed);
            // The seven cars have speeds 53 to 59, centred on 56.
            Assert.Equal(56, data.Details.VehicleTypes[1].AverageSpeed);
        }
    }
}
