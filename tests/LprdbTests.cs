/*
 * End-to-end tests that start Lprdb.exe under mono once for the whole class through LprdbFixture.
 * The process connects to a CoreStub on port 2188. Tests send SETUP, NUMBER_DETECTED and DELETE
 * lines through it and wait for replies, filtered by source id. Each test uses its own object ids,
 * so state kept in the shared process does not mix between tests. Plate lists are also reached
 * through the REST API on port 10003, and replication pulls rows from a second service on port
 * 10004.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using DRAREREX.Misc;
using Lprdb;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Lprdb.exe from its start against a core on port 2188, serving its REST API on 10003.
    /// </summary>
    public sealed class LprdbFixture : IDisposable
    {
        public static readonly string Folder = Path.GetDirectoryName(typeof(LprdbFixture).Assembly.Location);
        public const string Rest = "http://127.0.0.1:10003/lprdb/";

        /// <summary>
        /// Field initializers run before the constructor body, so the core listens before the
        /// process starts.
        /// </summary>
        internal readonly CoreStub Core = new CoreStub(2188);
        private readonly Process _process;

        public LprdbFixture()
        {
            // The path is quoted in case it holds spaces. UseShellExecute must be false for
            // EnvironmentVariables to apply.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(Folder, "Lprdb.exe") + "\"") { UseShellExecute = false };
            // MONO_IOMAP=all makes Mono ignore case in file paths and accept Windows-style
            // separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            _process = Process.Start(info);
            // Waits up to 60 s for the process to connect. If it does not, the constructor throws,
            // so no test runs against a process with no connection.
            if (!Core.Accept(TimeSpan.FromSeconds(60)))
                throw new InvalidOperationException("Lprdb did not connect to the core");
        }

        public void Dispose()
        {
            // The process is killed only if it is still running. The core is disposed afterwards.
            if (!_process.HasExited)
                _process.Kill();
            Core.Dispose();
        }
    }

    public class LprdbTests : IClassFixture<LprdbFixture>
    {
        /// <summary>
        /// The database settings that every SETUP uses: connection, table, field and max_items.
        /// </summary>
        private const string Wanted = "connection_string<Data Source=127.0.0.1,1433;Initial Catalog=psim;User ID=sa;Password=sa>,table<dbo.WantedPlates>,field<plate>,max_items<10>";
        private readonly CoreStub _core;

        public LprdbTests(LprdbFixture fixture)
        {
            _core = fixture.Core;
        }

        /// <summary>
        /// Builds a SETUP line with a new guid, the lookup method and max_errors of 2. Callers
        /// start extra with a comma.
        /// </summary>
        private void Setup(string id, int method, string extra = "")
        {
            _core.Send("LPRDB|" + id + "|SETUP|name<List " + id + ">,guid<" + Guid.NewGuid() + ">," + Wanted + ",method<" + method + ">,max_errors<2>" + extra);
        }

        private Msg Lookup(string id, string plate)
        {
            // Sends a detection and returns the first reply for that id that is neither a STATUS
            // beat nor SEARCH_RESULT_XML, which is the lookup result.
            _core.Send("LPRDB|" + id + "|NUMBER_DETECTED|plate<" + plate + ">,datetime<2026-12-13T10:00:00.000>,cam_id<c1>");
            return _core.WaitFor(m => m.SourceId == id && m.Action != "STATUS" && m.Action != "SEARCH_RESULT_XML");
        }

        /// <summary>
        /// Writes each ASCII byte as two lowercase hex digits, so "AB" becomes "4142".
        /// </summary>
        private static string Hex(string text)
        {
            return string.Concat(Encoding.ASCII.GetBytes(text).Select(b => b.ToString("x2")));
        }

        [Fact]
        public void SetupStartsTheStatusBeat()
        {
            Setup("20", 0);
            Assert.NotNull(_core.WaitFor(m => m.SourceId == "20" && m.Action == "STATUS"));
            Assert.Equal("LPRDB", _core.WaitFor(m => m.SourceId == "20" && m.Action == "STATUS").SourceType);

            // A replicator of the same id is another object: its SETUP and DELETE leave the list alone.
            const string replicator = "LPRDB_REPLICATOR|20|SETUP|name<Replicator>,LPRDB.id.count<0>,local_guid<";
            _core.Send(replicator + Guid.NewGuid() + ">");
            _core.Send("LPRDB_REPLICATOR|20|DELETE|");
            // Lookups still work after the replicator with the same id has been set up and
            // deleted.
            Assert.Equal("A123BC77", Lookup("20", "a123bc77").GetParam("column.0.value"));

            // DELETE stops the beat; a new SETUP of the object answers with its new settings, and a
            // repeated one with its new name, beside a replicator of its id.
            _core.Send("LPRDB|20|DELETE|");
            // The condition matches nothing, so this call only lets time pass before the check
            // that no STATUS for 20 arrives.
            _core.WaitFor(m => false, 1);
            Assert.Null(_core.WaitFor(m => m.SourceId == "20" && m.Action == "STATUS", 3));
            _core.Send(replicator + Guid.NewGuid() + ">");
            Setup("20", 1);
            // Method 1 finds "B456OP99" from "456", a part of the plate.
            Assert.Equal("B456OP99", Lookup("20", "456").GetParam("column.0.value"));
            _core.Send("LPRDB|20|SETUP|name<Renamed>,guid<" + Guid.NewGuid() + ">," + Wanted + ",method<1>");
            Assert.Equal("Renamed", Lookup("20", "456").GetParam("lprdb_name"));
            _core.Send("LPRDB_REPLICATOR|20|DELETE|");
        }

        [Fact]
        public void VehicleTracerReceivesTheStatusBeat()
        {
            Setup("28", 0);
            var status = _core.WaitFor(m => m.SourceId == "28" && m.Action == "STATUS");
            using (var tracer = new Tracer())
            {
                var client = tracer.Setup("1");
                // The core hands the beat to each VEHICLE_TRACER object as a message of its own that
                // names the source (the core stand-in relays lines as they are).
                tracer.Core.Send("VEHICLE_TRACER|1|STATUS|source_type<" + status.SourceType + ">,source_id<" + status.SourceId + ">");
                const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
                // Reflection reads the client's private _beat field and its _keys dictionary. The
                // key expected is the source type followed by the id.
                var beat = typeof(VehicleTracer.TracerClient).GetField("_beat", flags).GetValue(client);
                var keys = (System.Collections.IDictionary)beat.GetType().GetField("_keys", flags).GetValue(beat);
                Assert.NotNull(tracer.Until(() => keys.Contains("LPRDB28") ? "beat" : null));
            }
        }

        [Fact]
        public void PlatesAreLookedUpByEachMethod()
        {
            Setup("21", 0);
            // Method 0 finds the plate whatever its case, but the shorter "A123BC" gives
            // NOT_FOUND.
            var found = Lookup("21", "a123bc77");
            Assert.Equal("SEARCH_RESULT", found.Action);
            Assert.Equal("A123BC77", found.GetParam("column.0.value"));
            Assert.Equal("c1", found.GetParam("param1"));
            Assert.Equal("NOT_FOUND", Lookup("21", "A123BC").Action);

            Setup("22", 1);
            Assert.Equal("B456OP99", Lookup("22", "456").GetParam("column.0.value"));

            Setup("23", 2);
            // Method 2 matches "K5577" to the stored "K%77". Method 3 matches "M777XM50" to
            // "M777MM50", which differs in one character.
            Assert.Equal("K%77", Lookup("23", "K5577").GetParam("column.0.value"));

            Setup("24", 3);
            Assert.Equal("M777MM50", Lookup("24", "M777XM50").GetParam("column.0.value"));

            // The query holds %PLATE%, and its condition makes any detected plate return the same
            // row with two columns.
            Setup("25", 4, ",custom_sql<" + Hex("SELECT plate, owner FROM dbo.WantedPlates WHERE owner = 'Petrov' AND '%PLATE%' <> ''") + ">");
            var custom = Lookup("25", "ANY1");
            Assert.Equal("B456OP99", custom.GetParam("column.0.value"));
            Assert.Equal("Petrov", custom.GetParam("column.1.value"));

            _core.Send("LPRDB|26|SETUP|name<Broken>,guid<" + Guid.NewGuid() + ">,connection_string<Data Source=127.0.0.1,1433;Initial Catalog=psim;User ID=sa;Password=sa>,table<dbo.NoSuchTable>,field<plate>,method<0>");
            // A table that does not exist gives an ERROR reply.
            Assert.Equal("ERROR", Lookup("26", "A123BC77").Action);
        }

        [Fact]
        public void ExtendedModeAlarmsOnANotFoundPlateThatMatchesARule()
        {
            // The rules file for object 27 goes into Modules64 or Modules, chosen by pointer size.
            // Today's day goes through DayOfWeekValue, and the time range covers the whole day.
            var day = LprDbExtendedSettingsConst.DayOfWeekValue[DateTime.Now.DayOfWeek];
            var modules = Path.Combine(LprdbFixture.Folder, IntPtr.Size == 8 ? "Modules64" : "Modules");
            Directory.CreateDirectory(modules);
            File.WriteAllText(Path.Combine(modules, "LPRDB_Rules_27.xml"),
                "<LPRDB_Rules><DayOfWeek Value=\"" + day + "\"><Alarm Match=\"3\"><Time From=\"00:00:00\" To=\"23:59:59\"/></Alarm></DayOfWeek></LPRDB_Rules>");
            Setup("27", 0, ",extended_mode<1>");
            _core.Send("LPRDB|27|NUMBER_DETECTED|plate<X003XX>,datetime<2026-12-13T10:00:00.000>");
            // X003XX matches the rule and gives SEARCH_RESULT_XML. X004XX does not and gives a
            // plain NOT_FOUND.
            Assert.NotNull(_core.WaitFor(m => m.SourceId == "27" && m.Action == "SEARCH_RESULT_XML"));
            _core.Send("LPRDB|27|NUMBER_DETECTED|plate<X004XX>,datetime<2026-12-13T10:00:00.000>");
            Assert.NotNull(_core.WaitFor(m => m.SourceId == "27" && m.Action == "NOT_FOUND"));
        }

        [Fact]
        public void RestCreatesUpdatesListsAndDeletesPlates()
        {
            var list = Guid.NewGuid().ToString("D");
            var service = LprdbService.Instance;
            var row = new DbRow { id = Guid.NewGuid(), plate = "T001TT77", is_active = true, create_date = DateTime.UtcNow.AddDays(-1), finish_date = DateTime.UtcNow.AddDays(1), comment = "first" };
            // The list is identified by a guid in the URL path. An update is also sent through
            // Create, to the /update address.
            service.Create(LprdbFixture.Rest + list + "/create", row).Wait();
            row.comment = "changed";
            service.Create(LprdbFixture.Rest + list + "/update", row).Wait();
            service.Create(LprdbFixture.Rest + list + "/create", new DbRow { id = Guid.NewGuid(), plate = "T002TT77", is_active = true, create_date = DateTime.UtcNow, finish_date = DateTime.UtcNow.AddDays(1) }).Wait();

            var plain = service.Get(LprdbFixture.Rest + list + "/list?compressed=0").Result;
            Assert.Equal("OK", plain.Status);
            Assert.Equal(new[] { "T001TT77", "T002TT77" }, plain.rows.Select(r => r.plate));
            Assert.Equal("changed", plain.rows[0].comment);

            // With compressed=1, rows is null and the data comes in compressedData instead.
            var compressed = service.Get(LprdbFixture.Rest + list + "/list?compressed=1").Result;
            Assert.Null(compressed.rows);
            Assert.False(string.IsNullOrEmpty(compressed.compressedData));

            service.Delete(LprdbFixture.Rest + list + "/delete", "Ivanov", new[] { "T002TT77" }, "vm").Wait();
            var after = service.Get(LprdbFixture.Rest + list + "/list?compressed=0").Result;
            // A deleted plate stays in the list with deleted set to true.
            Assert.True(after.rows.Single(r => r.plate == "T002TT77").deleted);
            // Clients that leave before their answer end only their own requests.
            var request = Encoding.ASCII.GetBytes("GET /lprdb/" + list + "/list?compressed=0 HTTP/1.1\r\nHost: 127.0.0.1\r\n\r\n");
            // A linger time of 0 makes each close reset the connection before the answer is sent.
            // The later /info request shows the server still answers.
            for (int i = 0; i < 5; i++)
                using (var client = new System.Net.Sockets.TcpClient("127.0.0.1", 10003) { LingerState = new System.Net.Sockets.LingerOption(true, 0) })
                    client.GetStream().Write(request, 0, request.Length);
            Thread.Sleep(1000);
            Assert.Contains("\"info\"", new System.Net.WebClient().DownloadString("http://127.0.0.1:10003/info"));
        }

        [Fact]
        public void ReplicationBringsNewChangedAndDeletedRowsAcross()
        {
            using (var remote = new Stubs.RestServiceHost(new DbService(), typeof(IDbService), 10004))
            {
                remote.Open();
                string local = Guid.NewGuid().ToString("D"), other = Guid.NewGuid().ToString("D");
                var service = LprdbService.Instance;
                const string remoteRest = "http://127.0.0.1:10004/lprdb/";
                // Each row carries revision 1 from the other server.
                Func<string, DbRow> row = plate => new DbRow { id = Guid.NewGuid(), plate = plate, is_active = true, create_date = DateTime.UtcNow, finish_date = DateTime.UtcNow.AddDays(1), revisions = new[] { new Revision { source = other, revision = "1" } } };
                service.Create(remoteRest + other + "/create", row("R001RR77")).Wait();
                service.Create(remoteRest + other + "/create", row("R002RR77")).Wait();
                service.Create(LprdbFixture.Rest + local + "/create", row("R002RR77")).Wait();

                var changed = row("R002RR77");
                changed.comment = "from the other server";
                // The update adds revision 2, so the remote copy of R002RR77 is newer than the
                // local one.
                changed.revisions = new[] { new Revision { source = other, revision = "1" }, new Revision { source = other, revision = "2" } };
                service.Create(remoteRest + other + "/update", changed).Wait();
                service.Create(remoteRest + other + "/create", row("R003RR77")).Wait();
                service.Create(LprdbFixture.Rest + local + "/create", row("R003RR77")).Wait();
                service.Delete(remoteRest + other + "/delete", "Petrov", new[] { "R003RR77" }, "other").Wait();

                // A server before it, marked unused: its rows stay out until a SETUP puts it in use.
                string unused = Guid.NewGuid().ToString("D");
                service.Create(remoteRest + unused + "/create", row("U001RR77")).Wait();
                // Builds a replicator SETUP that lists two servers at the same address. The use
                // flag of the first one switches the unused list on or off.
                Func<int, string> setup = use => "LPRDB_REPLICATOR|30|SETUP|name<Replicator>,local_guid<" + local + ">,LPRDB.id.count<2>,LPRDB.id.0<unused>,LPRDB.guid.0<" + unused + ">,LPRDB.ip.0<127.0.0.1:10004>,LPRDB.use.0<" + use + ">,LPRDB.id.1<remote>,LPRDB.guid.1<" + other + ">,LPRDB.ip.1<127.0.0.1:10004>,LPRDB.use.1<1>";
                Func<DbRow[]> list = () => service.Get(LprdbFixture.Rest + local + "/list?compressed=0").Result.rows;
                // Polls the local list until the condition holds. If it never does, it returns the
                // current list so that the assertions show what arrived.
                Func<Func<DbRow[], bool>, DbRow[]> waitFor = done => Poll.Until(() => { var found = list(); return done(found) ? found : null; }, 30) ?? list();
                _core.Send(setup(0));
                // Locally, R002RR77 and R003RR77 exist only at revision 1. Replication must bring
                // in the remote comment and the remote deletion, and add R001RR77.
                var rows = waitFor(found => found.Any(r => r.plate == "R001RR77") && found.Any(r => r.plate == "R002RR77" && r.comment != null) && found.Any(r => r.plate == "R003RR77" && r.deleted));
                Assert.Contains(rows, r => r.plate == "R001RR77" && !r.deleted);
                Assert.Equal("from the other server", rows.Single(r => r.plate == "R002RR77").comment);
                Assert.True(rows.Single(r => r.plate == "R003RR77").deleted);
                Assert.DoesNotContain(rows, r => r.plate == "U001RR77");
                _core.Send(setup(1));
                Assert.Contains(waitFor(found => found.Any(r => r.plate == "U001RR77")), r => r.plate == "U001RR77");
                _core.Send("LPRDB_REPLICATOR|30|DELETE|");

                // After DELETE no pass (one each 10 s) brings a new row across.
                Thread.Sleep(2000);
                service.Create(remoteRest + other + "/create", row("R004RR77")).Wait();
                // 2 s plus 12 s is more than one pass interval after the row was created remotely.
                Thread.Sleep(12000);
                Assert.DoesNotContain(list(), r => r.plate == "R004RR77");
            }
        }
    }
}
