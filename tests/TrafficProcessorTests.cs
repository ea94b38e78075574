/*
 * Starts TrafficProcessor.exe under mono as a separate process and talks to it through CoreStub,
 * which acts as the core on port 2181. Tests send lines of the form TRAFFIC|id|ACTION|params and
 * wait for the messages the process sends back. One process serves the whole class through the
 * fixture, so each test uses its own lane id to keep its messages apart. For each id, SETUP comes
 * first; DETECTOR_EVENT, GET_QUEUE_COUNT and DELETE then act on that lane. Rows written to the
 * database are counted with TrafficDatabaseTests.Scalar, and test parallelization is switched off
 * for the whole assembly.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DRAREREX.Misc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// TrafficProcessor.exe started from Program.Main against a core on port 2181.
    /// </summary>
    public sealed class TrafficProcessorFixture : IDisposable
    {
        /// <summary>
        /// The executable is looked for in the folder that holds the test assembly.
        /// </summary>
        public static readonly string Exe = Path.Combine(Path.GetDirectoryName(typeof(TrafficProcessorFixture).Assembly.Location), "TrafficProcessor.exe");

        internal readonly CoreStub Core = new CoreStub(2181);
        private readonly Process _process;

        public TrafficProcessorFixture()
        {
            // CoreStub is already listening when the process starts. The constructor waits up to
            // 60 s for the process to connect and throws otherwise, so no test of the class runs
            // without it.
            _process = Start();
            if (!Core.Accept(TimeSpan.FromSeconds(60)))
                throw new InvalidOperationException("TrafficProcessor did not connect to the core");
        }

        public static Process Start()
        {
            // The path is quoted so that a folder with spaces stays a single argument to mono.
            var info = new ProcessStartInfo("mono", "\"" + Exe + "\"") { UseShellExecute = false };
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        public void Dispose()
        {
            // The process is killed only if it is still running; the stub's port is freed either
            // way.
            if (!_process.HasExited)
                _process.Kill();
            Core.Dispose();
        }
    }

    public class TrafficProcessorTests : IClassFixture<TrafficProcessorFixture>
    {
        private readonly CoreStub _core;

        public TrafficProcessorTests(TrafficProcessorFixture fixture)
        {
            _core = fixture.Core;
        }

        private static string Classification()
        {
            // Categories split at length 6: Car up to 6, Truck from 6 to 50.
            const string xml = "<Classification><Name>Standard</Name><Categories>"
                + "<Category><Name>Car</Name><From>0</From><To>6</To></Category>"
                + "<Category><Name>Truck</Name><From>6</From><To>50</To></Category></Categories></Classification>";
            // SETUP carries the classification XML as UTF-16 bytes (Encoding.Unicode) encoded in
            // Base64.
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(xml));
        }

        private void Setup(string id, string detector = "D1", int timeToPeek = 0, int queueCount = 1, bool classification = true)
        {
            // By default the lane counts passages of detector D1 with a period of 0, queue
            // counting on and free speed 50. Region L1 comes back as lane_id in TRAFFIC_DATA.
            _core.Send($"TRAFFIC|{id}|SETUP|name<Lane {id}>,data_sw<1>,incident_sw<1>,detect_presence_sw<1>,"
                + $"queue_count_sw<{queueCount}>,time_to_peek<{timeToPeek}>,traffic_free_speed<50>,detector_id<{detector}>,"
                + "detector_zone_id<Z1>,detector_region_id<L1>" + (classification ? $",classification<{Classification()}>" : ""));
        }

        /// <summary>
        /// The rows of dbo.TrafficData that the module wrote for its device.
        /// </summary>
        private static long TrafficRows(string id)
        {
            // COUNT(*) is converted to long so it can be compared across the DELETE test.
            return Convert.ToInt64(TrafficDatabaseTests.Scalar("SELECT COUNT(*) FROM dbo.TrafficData t JOIN dbo.Devices d ON d.ID = t.DeviceID WHERE d.IntDevID = @p", id));
        }

        private void CarOut(string id, int speed, double length, string detector = "D1")
        {
            // A CAR_IS_OUT event from the given detector. Counter, time stamp and OccupTime of 500
            // are the same for every passage; only speed and length vary.
            _core.Send($"TRAFFIC|{id}|DETECTOR_EVENT|source_action<CAR_IS_OUT>,source_id<{detector}>,CarSpeed<{speed}>,"
                + $"CarCounter<1>,time_stamp<1765630000000>,OccupTime<500>,CarLength<{length}>");
        }

        private Msg WaitFor(string id, string action, double seconds = 10)
        {
            // Returns the first message from the core with this id and action, or null when none
            // arrives within the wait.
            return _core.WaitFor(m => m.SourceId == id && m.Action == action, seconds);
        }

        [Fact]
        public void SecondInstanceExitsAtOnce()
        {
            using (var second = TrafficProcessorFixture.Start())
            {
                // A second process started while the fixture's one runs must exit within 15 s
                // without leaving a connection pending at the core.
                Assert.True(second.WaitForExit(15000));
                Assert.False(_core.Pending);
            }
        }

        [Fact]
        public void PassageIsClassifiedAndSentAsVehicleData()
        {
            Setup("11");
            CarOut("11", 72, 12.5);
            var msg = WaitFor("11", "VEHICLE_DATA");
            Assert.NotNull(msg);
            Assert.Equal("TRAFFIC", msg.SourceType);
            // A length of 12.5 lies in Truck's 6 to 50.
            Assert.Equal("Truck", msg.GetParam("class"));
            Assert.Equal(72, msg.GetParamAsInt32("speed"));
            Assert.Equal(500, msg.GetParamAsInt32("occup_time"));

            // Without a classification in the SETUP, the shipped default one classifies.
            Setup("19", classification: false);
            CarOut("19", 72, 12.5);
            Assert.Equal("Truck", WaitFor("19", "VEHICLE_DATA").GetParam("class"));
            // A length of 4 is below 6, so it is a Car.
            CarOut("19", 72, 4);
            Assert.Equal("Car", WaitFor("19", "VEHICLE_DATA").GetParam("class"));
        }

        [Fact]
        public void PassageOfAnotherDetectorIsNotCounted()
        {
            Setup("12");
            // The passage from OTHER is ignored, so the first VEHICLE_DATA is the one at speed 50.
            CarOut("12", 72, 4, "OTHER");
            CarOut("12", 50, 4);
            Assert.Equal(50, WaitFor("12", "VEHICLE_DATA").GetParamAsInt32("speed"));
        }

        [Fact]
        public void CounterflowIncidentGoesToTheCore()
        {
            Setup("13");
            // time_stamp 0 is the Unix epoch; the incident reports it as local time.
            _core.Send("TRAFFIC|13|DETECTOR_EVENT|source_action<INCIDENT_REV>,source_id<D1>,LaneId<L1>,time_stamp<0>");
            var msg = WaitFor("13", "TRAFFIC_INCIDENT");
            Assert.Equal("COUNTERFLOW_DRIVING", msg.GetParam("code"));
            Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime(), msg.GetParamAsDate("timestamp"));
        }

        [Fact]
        public void TrafficDataIsComputedFromThePassagesOfThePeriod()
        {
            Setup("14", timeToPeek: 2);
            // timeToPeek 2 makes TRAFFIC_DATA arrive periodically. The first one, sent before any
            // passage, counts zero vehicles.
            Assert.Equal(0, WaitFor("14", "TRAFFIC_DATA").GetParamAsInt32("vehicle_count"));
            int[] speeds = { 61, 62, 63, 64, 65, 66 };
            for (int i = 0; i < speeds.Length; i++)
                CarOut("14", speeds[i], 4 + i);
            // Speed 300 is dropped, so six vehicles are counted.
            CarOut("14", 300, 4);
            var data = WaitFor("14", "TRAFFIC_DATA");
            Assert.Equal(6, data.GetParamAsInt32("vehicle_count"));
            // Interquartile mean: the lowest and the highest of six are dropped.
            Assert.Equal(63.5, data.GetParamAsDouble("averagespeed"));
            // Dropping 61 and 66 leaves 62 to 65, whose mean is 63.5. The type names are then read
            // by index, because their order is not checked.
            Assert.Equal(2, data.GetParamAsInt32("vehicle_type_count"));
            var counts = Enumerable.Range(0, 2).ToDictionary(i => data.GetParam("vehicle_type." + i), i => data.GetParamAsInt32("vehicle_type_count." + i));
            Assert.Equal(2, counts["Car"]);
            Assert.Equal(4, counts["Truck"]);
            // Six vehicles of 0.5 s in a period of about 2 s.
            Assert.InRange(data.GetParamAsDouble("occupancy"), 100.0 * 3 / 2.5, 100.0 * 3 / 1.5);
            // 6 × 0.5 s gives 3 s of presence. Over a period between 1.5 and 2.5 s that is 120 to
            // 200 percent.
            Assert.Equal("L1", data.GetParam("lane_id"));
        }

        [Fact]
        public void NewSetupRestartsTheProcessingWithNewSettings()
        {
            Setup("15");
            // The second SETUP replaces the first, so only detector D2's passage is reported.
            Setup("15", "D2");
            CarOut("15", 40, 4, "D1");
            CarOut("15", 41, 4, "D2");
            Assert.Equal("D2", WaitFor("15", "VEHICLE_DATA").GetParam("detector_id"));
        }

        [Fact]
        public void QueueCountIsAnswered()
        {
            Setup("16");
            CarOut("16", 40, 4);
            CarOut("16", 41, 4);
            Assert.NotNull(WaitFor("16", "VEHICLE_DATA"));
            Assert.NotNull(WaitFor("16", "VEHICLE_DATA"));
            _core.Send("TRAFFIC|16|GET_QUEUE_COUNT|");
            // The answer VEHICLE_COUNT gives car_cnt 2, one for each passage sent since SETUP.
            Assert.Equal(2, WaitFor("16", "VEHICLE_COUNT").GetParamAsInt32("car_cnt"));
        }

        [Fact]
        public void DeleteReleasesTheClient()
        {
            Setup("17", timeToPeek: 1);
            Assert.NotNull(WaitFor("17", "TRAFFIC_DATA"));
            _core.Send("TRAFFIC|17|DELETE|");
            // Half a second gives the DELETE time to take effect before the row count is taken as
            // the baseline.
            Thread.Sleep(500);
            long rows = TrafficRows("17");
            CarOut("17", 40, 4);
            _core.Send("TRAFFIC|17|GET_QUEUE_COUNT|");
            // Neither the core nor the database hears of the lane again...
            Assert.Null(_core.WaitFor(m => m.SourceId == "17", 2.5));
            // The lane stays silent for 2.5 s, and its database row count has not grown.
            Assert.Equal(rows, TrafficRows("17"));
            // ...until a new SETUP starts it again.
            Setup("17");
            // After the new SETUP, a passage is reported again.
            CarOut("17", 40, 4);
            Assert.NotNull(WaitFor("17", "VEHICLE_DATA"));
        }
    }
}
