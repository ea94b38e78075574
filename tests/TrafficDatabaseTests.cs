/*
 * Drives TrafficDBWriter and TrafficDBModule against the traffic_db database and reads back what
 * they wrote with plain SQL through Scalar. Each test first registers a device, lane and zone with
 * WriteDeviceLaneSettings and then writes traffic data or an incident, which are stored against
 * those registered rows. All IDs carry a short random suffix, so rows from other runs do not match
 * the queries. The module test goes through the module's worker and OnError event instead of
 * calling the writer directly.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using DRAREREX.Misc;
using TrafficProcessor;
using Xunit;

namespace Tests
{
    /// <summary>
    /// TrafficProcessor's database writer against the SQL Server stand-in, reached through the
    /// connection string that cs gives for traffic_db.
    /// </summary>
    public class TrafficDatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own first eight hex
        /// digits of a fresh Guid.
        /// </summary>
        private readonly string _id = Guid.NewGuid().ToString("N").Substring(0, 8);

        private DeviceLaneSettings Settings()
        {
            return new DeviceLaneSettings { DeviceID = "dev" + _id, LaneID = "lane" + _id, ZoneID = "zone" + _id, LaneName = "Lane 1", ZoneDescription = "North", CamGeoPosition = "55.75,37.62" };
        }

        internal static object Scalar(string sql, string param)
        {
            using (var connection = new SqlConnection(DRAREREXConnectionStringUtils.Oledb2Sql(DRAREREX.IIDK.DrarerexConnectionString.Get("traffic_db"))))
            using (var command = new SqlCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@p", param);
                return command.ExecuteScalar();
            }
        }

        [Fact]
        public void SetupRegistersDeviceLaneAndTheirLink()
        {
            var writer = new TrafficDBWriter();
            writer.Connect();
            writer.WriteDeviceLaneSettings(Settings());

            // After the setup, the look-up functions map the device's and the lane's own IDs to
            // the Guids of their rows.
            var device = Scalar("SELECT [dbo].[fGetDeviceID](@p)", "dev" + _id);
            var lane = Scalar("SELECT [dbo].[fGetZoneLaneID](@p)", "lane" + _id);
            Assert.IsType<Guid>(device);
            Assert.IsType<Guid>(lane);
            Assert.Equal("55.75,37.62", Scalar("SELECT CamGeoPos FROM dbo.Devices WHERE IntDevID = @p", "dev" + _id));
            Assert.Equal("North", Scalar("SELECT ZoneDescr FROM dbo.RoadZones WHERE IntZoneID = @p", "zone" + _id));
            // The link row in LaneToDevice points at the same lane Guid that fGetZoneLaneID
            // returned.
            Assert.Equal(lane, Scalar("SELECT l.LaneID FROM dbo.LaneToDevice l JOIN dbo.Devices d ON d.ID = l.DeviceID WHERE d.IntDevID = @p", "dev" + _id));
            // An ID that was never registered gives NULL, which reads back as DBNull.Value.
            Assert.Equal(DBNull.Value, Scalar("SELECT [dbo].[fGetRoadZoneID](@p)", "none" + _id));
        }

        [Fact]
        public void TrafficDataIsWrittenWithItsValues()
        {
            var writer = new TrafficDBWriter();
            writer.Connect();
            writer.WriteDeviceLaneSettings(Settings());
            var details = new VehicleTypesDetails { ClassificationName = "Standard", VehicleTypes = new List<VehicleTypeData> { new VehicleTypeData { Name = "Car", Count = 6, AverageSpeed = 63.5 } } };
            writer.WriteTrafficData(new TrafficData { DeviceID = "dev" + _id, LaneID = "lane" + _id, DataTime = new DateTime(2026, 12, 13, 10, 0, 0), DataPeriod = 60, AverageSpeed = 63.5, VehicleCount = 6, Density = 5.7, Occupancy = 12.5, Details = details });

            // {0} takes the column to read. The join finds this test's row through the device's
            // IntDevID.
            const string row = "SELECT {0} FROM dbo.TrafficData t JOIN dbo.Devices d ON d.ID = t.DeviceID WHERE d.IntDevID = @p";
            Assert.Equal(63.5, Scalar(string.Format(row, "AvSpeed"), "dev" + _id));
            // VehicleQty comes back as a double (6.0), while DataPeriod further down compares
            // equal to the int 60.
            Assert.Equal(6.0, Scalar(string.Format(row, "VehicleQty"), "dev" + _id));
            Assert.Equal(5.7, Scalar(string.Format(row, "Dencity"), "dev" + _id));
            Assert.Equal(12.5, Scalar(string.Format(row, "Occupancy"), "dev" + _id));
            Assert.Equal(60, Scalar(string.Format(row, "DataPeriod"), "dev" + _id));
            Assert.Equal(new DateTime(2026, 12, 13, 10, 0, 0), Scalar(string.Format(row, "DataTime"), "dev" + _id));
            // The per-type details are stored as text carrying each type's Name and Count as
            // attributes.
            Assert.Contains("Name=\"Car\" Count=\"6\"", (string)Scalar(string.Format(row, "VehicleTypesData::text"), "dev" + _id));
        }

        [Fact]
        public void IncidentIsWrittenAsRoadEventOfTheLastSettings()
        {
            var writer = new TrafficDBWriter();
            writer.Connect();
            writer.WriteDeviceLaneSettings(Settings());
            // The incident's own LaneId is not used: the event is stored against the lane and zone
            // of the last WriteDeviceLaneSettings call.
            writer.WriteTrafficIncident(new TrafficIncident { Code = IncidentCode.COUNTERFLOW_DRIVING, TimeStamp = new DateTime(2026, 12, 13, 11, 0, 0), LaneId = "ignored" });

            const string road = "SELECT {0} FROM dbo.RoadEvents e JOIN dbo.ZoneLanes l ON l.ID = e.LaneID WHERE l.IntLaneID = @p";
            Assert.Equal(new DateTime(2026, 12, 13, 11, 0, 0), Scalar(string.Format(road, "EventTime"), "lane" + _id));
            // The code COUNTERFLOW_DRIVING becomes the event type whose Descr is "Counterflow
            // driving".
            Assert.Equal("Counterflow driving", Scalar(string.Format(road, "(SELECT Descr FROM dbo.RoadEventTypes WHERE ID = e.TypeID)"), "lane" + _id));
            // The event's zone is the one registered by the setup's ZoneID.
            Assert.Equal(Scalar("SELECT [dbo].[fGetRoadZoneID](@p)", "zone" + _id), Scalar(string.Format(road, "e.ZoneID"), "lane" + _id));
        }

        [Fact]
        public void WriteErrorReachesTheModuleErrorAndLaterWritesGoOn()
        {
            var module = new TrafficDBModule();
            // OnError is raised away from the test thread, so errors go into a BlockingCollection
            // that the test can wait on.
            var errors = new System.Collections.Concurrent.BlockingCollection<Exception>();
            module.OnError += (s, e) => errors.Add(e.Data);
            module.Connect();
            // A lane the database does not know: the writer's look-up fails.
            module.OnReceiveData(this, new ContainingEventArgs<TrafficData>(new TrafficData { DeviceID = "none" + _id, LaneID = "none" + _id }));
            Exception error;
            // The test waits up to 10 s for the first error.
            Assert.True(errors.TryTake(out error, 10000));
            Assert.Contains("Id not found", error.Message);

            // The worker ends after reporting the failure; the next setup connects again and is
            // written.
            Thread.Sleep(500);
            // Connect is called again before the setup, because the worker ended after the
            // failure.
            module.Connect();
            module.SetupDeviceAndLane(Settings());
            var deadline = DateTime.Now.AddSeconds(10);
            // The write happens on the worker, so the look-up is polled every 100 ms until the
            // device exists or 10 s have passed.
            while (Scalar("SELECT [dbo].[fGetDeviceID](@p)", "dev" + _id) == DBNull.Value && DateTime.Now < deadline)
                Thread.Sleep(100);
            Assert.IsType<Guid>(Scalar("SELECT [dbo].[fGetDeviceID](@p)", "dev" + _id));
            module.Disconnect();
        }
    }
}
