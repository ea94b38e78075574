/*
 * Tests the tracer application: its tray form running against a CoreStub in place of the core,
 * clients created by SETUP messages, and client parts driven directly. Tracer opens the form and
 * waits for it to connect, then sends core messages and polls the form's state while pumping
 * WinForms messages, so each test stays on one thread. Client builds a bare TracerClient, with
 * settings set through reflection and a Synchronous invoker, for tests that need no form.
 * Detection builds detector messages that tests send through a stub or turn into tracer messages.
 * Several tests reach private events, fields and handlers by reflection to drive what only the GUI
 * would trigger.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc;
using VehicleTracer;
using VehicleTracer.Events;
using VehicleTracer.Intellect;
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs delegates at once on the calling thread, as the tray form does on its own.
    /// </summary>
    internal sealed class Synchronous : ISynchronizeInvoke
    {
        /// <summary>
        /// Reporting that no invoke is needed lets callers run their delegates directly.
        /// </summary>
        public bool InvokeRequired { get { return false; } }
        /// <summary>
        /// The delegate has already run when this returns, so there is no pending result; null is
        /// returned and EndInvoke ignores it.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, object[] args) { method.DynamicInvoke(args); return null; }
        public object EndInvoke(IAsyncResult result) { return null; }
        public object Invoke(Delegate method, object[] args) { return method.DynamicInvoke(args); }
    }

    /// <summary>
    /// VehicleTracer's tray form, shown, against a core on port 2187; waits pump its messages.
    /// </summary>
    internal sealed class Tracer : IDisposable
    {
        /// <summary>
        /// Fields initialize in declared order, so the stub exists before the form is made and can
        /// connect to it.
        /// </summary>
        public readonly CoreStub Core = new CoreStub(2187);
        public readonly VehicleTracer.GUI.MainForm Form = debugMode();

        /// <summary>
        /// The log window works in debug mode only, read once a process.
        /// </summary>
        private static VehicleTracer.GUI.MainForm debugMode()
        {
            // Written before the form is constructed, so the new form finds debug mode set.
            Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\NorviVio\PSIM\Debug").SetValue("DebugLevel", "1");
            return new VehicleTracer.GUI.MainForm();
        }

        public Tracer()
        {
            // The form is shown before waiting, and the test fails if no connection comes within
            // ten seconds.
            Form.Show();
            Assert.True(Core.Accept(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// Poll.Until, pumping the form's messages between the tries.
        /// </summary>
        public T Until<T>(Func<T> value, double seconds = 10) where T : class
        {
            // Callers return null to mean "not yet". Each try first lets the form handle pending
            // messages, so it can act on what the core sent.
            return Poll.Until(() => { Application.DoEvents(); return value(); }, seconds);
        }

        public Msg Received(string action, double seconds = 10)
        {
            // Each try waits at most 50 ms for a message from the form with the given action, so
            // the form's messages keep being pumped while waiting.
            return Until(() => { Application.DoEvents(); return Core.WaitFor(m => m.Action == action, 0.05); }, seconds);
        }

        public TracerClient Setup(string id, string extra = "")
        {
            // The extra text is appended to the parameter list as it is, so it must start with a
            // comma. monitorctrl_id names the monitor as type and id, which the setup test reads
            // back as ControlMonitor id 9.
            Core.Send("VEHICLE_TRACER|" + id + "|SETUP|name<Tracer " + id + ">,StoreCount<50>,operator_guid<op-1>,operator_name<Ivanov>,monitorctrl_id<MONITOR|9>" + extra);
            // The form keys clients as the type, " - " and the id. The result is null until that
            // client exists and is a TracerClient.
            return Until(() => Form.Clients.ContainsClient("VEHICLE_TRACER - " + id) ? Form.Clients.GetClient("VEHICLE_TRACER - " + id) as TracerClient : null);
        }

        /// <summary>
        /// Closing releases the clients, whose WPF windows cannot load under Mono.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Form.Close();
                Form.Dispose();
            }
            catch (TypeLoadException)
            {
            }
            finally
            {
                // Disposed in finally, so the stub's port is freed even when closing the form
                // throws.
                Core.Dispose();
            }
        }
    }

    public class VehicleTracerTests
    {
        /// <summary>
        /// Returns a 20 by 10 PNG as base64, the form that a detection's image parameter takes.
        /// </summary>
        private static string Frame()
        {
            using (var bitmap = new Bitmap(20, 10))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Builds a NUMBER_DETECTED message from source ULPR 7 with speed 95. plate_guid names the
        /// message's parent, or the message's own id when there is none. With image false the
        /// message carries no frame; as the frame test shows, it then waits for its parent's frame.
        /// </summary>
        private static Msg Detection(string id, string parent = null, bool image = true, int eventType = 0)
        {
            var msg = new Msg("ULPR", "7", "NUMBER_DETECTED");
            msg.SetParam("source_guid", id);
            msg.SetParam("plate_guid", parent ?? id);
            // The plate is sent in lower case and base64; tests expect the client to report it in
            // upper case.
            msg.SetParamToBase64("unicode_plate", "a123bc77");
            msg.SetParam("speed", 95);
            msg.SetParam("event_type", eventType);
            if (image)
                msg.SetParam("image", Frame());
            return msg;
        }

        [Fact]
        public void PlateSearchModuleStartsWithTheSettingsFileAndIsShutDown()
        {
            // Search itself is a handler of the WPF window (MainFormHolder does not load under
            // Mono); this is what it does: write the settings, start the module, bring it to the
            // front when pressed again, shut it down when the settings change.
            var settings = new PlateSearchSettings { UserName = "searcher", DatabaseTimeout = 20 };
            // The settings file is written first, because its quoted path is the module's only
            // argument.
            string file = Path.Combine(Path.GetTempPath(), "PlateSearchSettings_test.xml");
            Assert.True(new DRAREREX.Serialization.XmlFileSerializer<PlateSearchSettings>(file).Serialize(settings));
            string module = Path.Combine(DRAREREX.AppSetting.IntellectSetting.Get().ModulesPath, "VehiclePlateSearch.run");
            // With UseShellExecute false, the module starts directly as a process whose handle the
            // test then watches.
            var plateSearch = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(module, string.Format("\"{0}\"", file)) { UseShellExecute = false });
            try
            {
                // Gives the module three seconds to start; it must still be running then, and
                // again after ActivateApplicaton.
                Thread.Sleep(3000);
                Assert.False(plateSearch.HasExited);
                plateSearch.ActivateApplicaton();
                Assert.False(plateSearch.HasExited);
                // ShutdownApplication must end the process within five seconds.
                plateSearch.ShutdownApplication();
                Assert.True(plateSearch.WaitForExit(5000));
            }
            finally
            {
                // Kills the process when an assert failed before shutdown, so no module is left
                // running after the test.
                if (!plateSearch.HasExited)
                    plateSearch.Kill();
            }
        }

        /// <summary>
        /// Makes a client with no tray form or core. The Synchronous invoker runs its events at
        /// once on the test thread, and the settings are set through reflection instead of a SETUP
        /// message. The default speed sound file is the one the frame test expects on a speed
        /// alarm.
        /// </summary>
        private static TracerClient Client(TracerClientSettings settings = null)
        {
            var client = new TracerClient("VEHICLE_TRACER", "1", "Tracer", new Synchronous(), null);
            typeof(TracerClient).GetField("_settings").SetValue(client, settings ?? new TracerClientSettings { SpeedSoundFile = "speed.wav" });
            return client;
        }

        [Fact]
        public void SetupCreatesTheClientWithItsSettings()
        {
            using (var tracer = new Tracer())
            {
                // Indexed lists in SETUP give a count and then one entry per index; here that is a
                // single detector, d9.
                var client = tracer.Setup("1", ",DETECTORS.id.count<1>,DETECTORS.id.0<d9>");
                Assert.NotNull(client);
                Assert.Equal(50, client.Settings.StoreCount);
                Assert.Equal("Ivanov", client.Settings.UserName);
                Assert.Equal("9", client.Settings.ControlMonitor.Id);
                Assert.Equal(new[] { "d9" }, client.Settings.DetectorIds);
            }
        }

        [Fact]
        public void ActivateDeactivateAndDeleteShowHideAndDropTheClient()
        {
            // The client's windows are WPF; beneath them the client holds whether it is shown, and
            // DELETE first takes the tray form's handlers off it (its release then closes the
            // windows).
            using (var tracer = new Tracer())
            {
                var client = tracer.Setup("1");
                tracer.Core.Send("VEHICLE_TRACER|1|ACTIVATE|");
                // Until needs a class result, so "" and null stand for true and false in these
                // waits.
                Assert.NotNull(tracer.Until(() => client.Activated ? "" : null));
                tracer.Core.Send("VEHICLE_TRACER|1|DEACTIVATE|");
                Assert.NotNull(tracer.Until(() => client.Activated ? null : ""));
                // OnMessageChanged is a private event field. It holds handlers while the tray form
                // is attached to the client and becomes null once DELETE has detached them.
                var changed = typeof(TracerClient).GetField("OnMessageChanged", BindingFlags.Instance | BindingFlags.NonPublic);
                Assert.NotNull(changed.GetValue(client));
                tracer.Core.Send("VEHICLE_TRACER|1|DELETE|");
                Assert.NotNull(tracer.Until(() => changed.GetValue(client) == null ? "" : null));
            }
        }

        [Fact]
        public void DatabaseHitIsAnAlarmAndTheDatabaseBeatIsReportedAsItsError()
        {
            using (var tracer = new Tracer())
            {
                // Declares one database with id 20, its name and its sound.
                var client = tracer.Setup("1", ",BASES.id.count<1>,BASES.id.0<20>,BASES.name.0<Wanted>,BASES.sound.0<wanted.wav>");
                // The beat events as the tray form joins them to the client (the client maps its
                // beat keys to the bases in the part of SETUP after its windows).
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                // Takes the latest error record for base 20, whose key is DB_ followed by the base
                // id.
                Func<ErrorStatus> status = () => client.Errors.Errors.Last(e => e.Key == "DB_20").Status;
                // Raises a private beat event by invoking its delegate field, with the client as
                // sender and the database object LPRDB 20 as data.
                Action<string> beat = name => ((MulticastDelegate)typeof(TracerClient).GetField(name, flags).GetValue(client))
                    .DynamicInvoke(client, new ContainingEventArgs<VehicleTracer.Interfaces.IObjectInfo>(new VehicleTracer.Implementation.ObjectInfo("LPRDB", "20")));
                // A missed beat makes the database error critical.
                beat("OnBeatMissed");
                Assert.Equal(ErrorStatus.Critical, status());

                // An answer of the database is an alarm with its sound, and clears its error.
                var found = Detection("m9");
                // Addressed to client 1 as a SEARCH_RESULT_XML from base 20 carrying the
                // detection's fields, so the client handles it as a database hit.
                found.SourceType = "VEHICLE_TRACER";
                found.SourceId = "1";
                found.Action = "SEARCH_RESULT_XML";
                found.SetParam("base_id", "20");
                tracer.Core.Send(found.ToString());
                // EventManager returns null until the message is stored, and Until waits through
                // that.
                var message = tracer.Until(() => client.EventManager["m9"]);
                Assert.Equal("wanted.wav", ((IAlarmWithSound)message.Alarm).Sound);
                Assert.Equal(ErrorStatus.Ok, status());
                // A list whose filter is set before its manager, as the alarm window's, lists it.
                var alarmFilter = new Filter<ITracerMessage>(new RepositoryCriteries());
                alarmFilter.AddCriteria("IntAlarmType", FilterOperation.NotEqual, AlarmFactory.EmptyAlarm().ToInt());
                // The filter is assigned before TracerManager, so the list filters the client's
                // stored messages when attached. The alarmed m9 must be among them.
                var alarms = new VehicleTracer.GUI.MessagesList { Filter = alarmFilter };
                alarms.TracerManager = client;
                Assert.True(alarms.ContainsKey("m9"));

                // A later missed beat makes the error critical again, and a restored beat sets it
                // back to Ok.
                beat("OnBeatMissed");
                Assert.Equal(ErrorStatus.Critical, status());
                beat("OnBeatRestored");
                Assert.Equal(ErrorStatus.Ok, status());
            }
        }

        [Fact]
        public void AboutDialogShowsTheVersion()
        {
            using (var tracer = new Tracer())
            {
                string shown = null;
                // The timer ticks on this thread while the About dialog is open. The test relies
                // on OnAboutShow showing it modally, so the call returns only after a tick has
                // read the version label and closed the dialog.
                var close = new System.Windows.Forms.Timer { Interval = 300 };
                close.Tick += (s, e) =>
                {
                    var about = Application.OpenForms.OfType<DRAREREX.GUI.About>().FirstOrDefault();
                    // Ticks that come before the dialog opens do nothing and leave the timer
                    // running.
                    if (about == null)
                        return;
                    close.Stop();
                    shown = about.Controls.Find("verInfo", false).Single().Text;
                    about.Close();
                };
                close.Start();
                // OnAboutShow is a private handler of the base form, called as the menu would call
                // it, with a null sender.
                typeof(DRAREREX.GUI.BaseMainForm).GetMethod("OnAboutShow", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tracer.Form, new object[] { null, EventArgs.Empty });
                close.Dispose();
                Assert.StartsWith("VehicleTracer, ver. ", shown);
            }
        }

        [Fact]
        public void LogWindowShowsLinesAndClearEmptiesIt()
        {
            using (var tracer = new Tracer())
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
                var type = typeof(DRAREREX.GUI.BaseMainForm);
                // The log box is a private field of the base form.
                var box = (TextBox)type.GetField("textBox1", flags).GetValue(tracer.Form);
                DRAREREX.Logger.Logger.Instance.WriteLine("plate logged");
                // DoEvents lets the form take in what the logger wrote.
                Application.DoEvents();
                // Calls the output timer's handler at once instead of waiting for its interval, so
                // the line is in the box when checked.
                type.GetMethod("outputTextTimer_Tick", flags).Invoke(tracer.Form, new object[] { null, EventArgs.Empty });
                Assert.Contains("plate logged", box.Text);
                // The Clear menu handler must leave the box empty.
                type.GetMethod("clearToolStripMenuItem_Click", flags).Invoke(tracer.Form, new object[] { null, EventArgs.Empty });
                Assert.Equal(string.Empty, box.Text);
            }
        }

        [Fact]
        public void UpdatesReachTheGlobalSettings()
        {
            using (var tracer = new Tracer())
            {
                // The camera and radar are sent before the detector that refers to them by id. The
                // detector found in the global settings must have both resolved, with
                // radar_identificator read as the radar's serial.
                tracer.Core.Send("CAM|c5|UPDATE_CAM|id<c5>,name<Gate camera>,core_ip_address<127.0.0.1>");
                tracer.Core.Send("RADAR|r5|UPDATE_RADAR|id<r5>,name<Gate radar>,radar_identificator<SN-42>");
                tracer.Core.Send("ULPR|d5|UPDATE_ULPR|id<d5>,name<Gate>,cam<c5>,radar_id<r5>");
                var detector = tracer.Until(() => GlobalSetting.Handle.GetSetting<IDetector>("d5"));
                Assert.Equal("Gate", detector.Name);
                Assert.Equal("Gate camera", detector.Camera.Name);
                Assert.Equal("SN-42", detector.Radar.Serial);
            }
        }

        [Fact]
        public void OperatorChangesGoToTheCoreAndServerChangesReachEveryClient()
        {
            using (var tracer = new Tracer())
            {
                // A change that comes while no client exists leaves later ones of its guid going out.
                var guid = Guid.NewGuid();
                tracer.Core.Send("VEHICLE_TRACER|1|PROCESS_EVENT_CHANGED|guid<" + guid + ">,event_id<m0>,processing_time<2026-12-13T09:00:00.000>");
                var first = tracer.Setup("1");
                var second = tracer.Setup("2");
                // The names VehicleTraceUI gives the changes.
                first.ChangeMessage(new MessageChangesInfo { MessageId = "m1", Change = MessageChange.Approve });
                // Each change goes to the core under its own action: approval as PROCESS_EVENT,
                // alarm as MANUAL_EVENT, and a note as SET_EVENT_COMMENT with its text in base64.
                Assert.Equal("m1", tracer.Received("PROCESS_EVENT").GetParam("event_id"));
                first.ChangeMessage(new MessageChangesInfo { MessageId = "m1", Change = MessageChange.Alarm });
                Assert.NotNull(tracer.Received("MANUAL_EVENT"));
                first.ChangeMessage(new MessageChangesInfo { MessageId = "m1", Change = MessageChange.WriteNote, NewComments = "checked" });
                Assert.Equal("checked", tracer.Received("SET_EVENT_COMMENT").GetParamFromBase64("comment"));

                foreach (var client in new[] { first, second })
                    client.EventManager.SetEvent(Detection("m2").CreateTracerMessage(client));
                // Sent to client 1 with the guid of the earlier change, this must mark m2 accepted
                // on both clients. The test waits for the second, then checks the first.
                tracer.Core.Send("VEHICLE_TRACER|1|PROCESS_EVENT_CHANGED|guid<" + guid + ">,event_id<m2>,processing_time<2026-12-13T10:00:00.000>");
                Assert.NotNull(tracer.Until(() => second.EventManager["m2"].IsAccepted ? "accepted" : null));
                Assert.True(first.EventManager["m2"].IsAccepted);
            }
        }

        [Fact]
        public void VideoArchiveGoesToTheControlMonitor()
        {
            using (var tracer = new Tracer())
            {
                var client = tracer.Setup("1");
                // Camera c6, with a core address, and detector d6, which uses it, are put straight
                // into the global settings.
                GlobalSetting.Handle.SetSetting("c6", new Msg("CAM|c6|UPDATE_CAM|id<c6>,name<Cam 6>,core_ip_address<slave-6>").CreateCam());
                GlobalSetting.Handle.SetSetting("d6", new Msg("ULPR|d6|UPDATE_ULPR|id<d6>,name<Det 6>,cam<c6>").CreateDetector());
                // The reporter throws on any archive error, so such an error fails the test here.
                client.ShowArchVideo(new Mock.ArchReporter(), "d6", "", new DateTime(2026, 12, 13, 10, 20, 30));
                // ACTIVATE_CAM must go to the control monitor named in SETUP, MONITOR 9, naming
                // the detector's camera. ARCH_FRAME_TIME carries the given time of day with
                // milliseconds.
                var activate = tracer.Received("ACTIVATE_CAM");
                Assert.Equal("MONITOR", activate.SourceType);
                Assert.Equal("9", activate.SourceId);
                Assert.Equal("c6", activate.GetParam("cam"));
                Assert.Equal("10:20:30.000", tracer.Received("ARCH_FRAME_TIME").GetParam("time"));
            }
        }

        [Fact]
        public void DetectorGetsStartPlateAndItsLostHeartbeatIsAnError()
        {
            var client = Client();
            // The detector's address is local, so the connector reaches the stub below.
            GlobalSetting.Handle.SetSetting<IDetector>("d7", new Detector { Id = "d7", Name = "North", Ip = "127.0.0.1" });
            var errors = new List<IErrorRecord>();
            // The list is replaced with a copy at each change, so the loop below reads a snapshot.
            client.Errors.OnChange += (s, e) => errors = client.Errors.Errors.ToList();
            // The stub plays the detector, listening on port 986 for the connector.
            using (var detector = new CoreStub(986))
            {
                var connector = new DetectorsConnector(client);
                connector.Setup(new TracerClientSettings { DetectorIds = new[] { "d7" } });
                Assert.True(detector.Accept(TimeSpan.FromSeconds(10)));
                // On connecting, the client asks the detector to start with START_PLATE addressed
                // to d7.
                Assert.Equal("d7", detector.WaitFor(m => m.Action == "START_PLATE").SourceId);

                detector.Send(Detection("m7").ToString());
                // Tracer2 waits for the message to be stored; the lower-case plate comes back in
                // upper case.
                Assert.Equal("A123BC77", new Tracer2(client).Message("m7").Plate);
                // A keep-alive ping for d7 must follow within fifteen seconds.
                Assert.Equal("d7", detector.WaitFor(m => m.Action == "PING_KEEPALIVE", 15).SourceId);

                // No STATUS follows: the detector is missed after ten seconds.
                var deadline = DateTime.Now.AddSeconds(20);
                // Waits up to twenty seconds for an error whose header is the detector's name,
                // then requires a DetectorError at Error level.
                while (!errors.Any(e => e.Header == "North") && DateTime.Now < deadline)
                    Thread.Sleep(100);
                Assert.Contains(errors, e => e is DetectorError && e.Status == ErrorStatus.Error);
                connector.Dispose();
            }
        }

        [Fact]
        public void DetectionReachesTheMonitorTileOfItsDetectorOnly()
        {
            // The message sources that the monitor window gives its tiles, on the client.
            var client = Client();
            GlobalSetting.Handle.SetSetting<IDetector>("d1", new Detector { Id = "d1", Name = "North", Ip = "127.0.0.1" });
            // Makes one source per tile id; d1 is the only detector the connector serves.
            var tiles = new[] { "d1", "d2" }.ToDictionary(id => id, id => new VehicleTracer.GUI.DetectorMessageSource(client, id));
            var records = tiles.Keys.ToDictionary(id => id, id => new List<VehicleTracerCommon.GUI.TracerGuiRecordAdapter>());
            Msg detection;
            foreach (var tile in tiles)
                tile.Value.OnMessage += (s, e) => records[tile.Key].Add(e.Data);
            using (var detector = new CoreStub(986))
            {
                var connector = new DetectorsConnector(client);
                connector.Setup(new TracerClientSettings { DetectorIds = new[] { "d1" } });
                Assert.True(detector.Accept(TimeSpan.FromSeconds(10)));
                detection = Detection("m1");
                detection.SourceId = "d1";
                detector.Send(detection.ToString());
                // Poll.Until waits for the first record of d1's tile; d2's list must stay empty
                // even though its source exists.
                Assert.NotNull(Poll.Until(() => records["d1"].FirstOrDefault()));
                Assert.Equal("A123BC77", records["d1"].Single().Plate);
                Assert.Empty(records["d2"]);
                connector.Dispose();
            }
            // A disposed source raises no more.
            tiles["d1"].Dispose();
            detection = Detection("m2");
            detection.SourceId = "d1";
            // m2 is put straight into the event manager without the detector, and d1's record
            // count must not grow.
            client.EventManager.SetEvent(detection.CreateTracerMessage(client));
            Assert.Single(records["d1"]);
        }

        [Fact]
        public void MessagesWaitForTheirFrameAndReachTheFilterWithTheirAlarm()
        {
            var client = Client();
            var passed = new List<ITracerMessage>();
            var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
            // Both detections have speed 95, which is above 90, so the filter keeps both.
            filter.AddCriteria("Speed", FilterOperation.MORE, 90);
            filter.OnFilterMessage += (s, e) => passed.Add(e.Data);
            client.SubscribeFilter(this, filter);

            // The child has no image and names parent as its parent, so it is held back and
            // nothing reaches the filter yet.
            client.PutMessage(Detection("child", "parent", image: false).CreateTracerMessage(client));
            Assert.Empty(passed);
            // When the parent arrives with event type 1, the parent passes first and the held
            // child follows, now with a frame image. The parent's alarm carries the sound file
            // from the settings.
            client.PutMessage(Detection("parent", eventType: 1).CreateTracerMessage(client));

            Assert.Equal(new[] { "parent", "child" }, passed.Select(m => m.Id));
            var alarm = passed[0].Alarm as IAlarmWithSound;
            Assert.Equal("speed.wav", alarm.Sound);
            Assert.NotNull(passed[1].Frame.Image);
        }

        [Fact]
        public void HeartbeatIsMissedAndRestored()
        {
            // Beats are expected within 300 ms, and the sleep below lasts three times that, long
            // enough for both keys to be missed.
            var beats = new HeartBeatReceiver<string>(TimeSpan.FromMilliseconds(300));
            var events = new List<string>();
            beats.OnBeatMissed += (s, e) => events.Add("missed " + e.Data);
            beats.OnBeatRestored += (s, e) => events.Add("restored " + e.Data);
            // Both the key given to Disconnect and the one given to Connect are reported missed.
            // Only LPRDB1 beats again, so only it is restored.
            beats.Disconnect("LPRDB1");
            beats.Connect("LPRDB2");
            Thread.Sleep(900);
            beats.Beat("LPRDB1");
            beats.Dispose();
            // Sorting missed events before restored ones, then by text, makes the check
            // independent of the order in which the timer raises them.
            Assert.Equal(new[] { "missed LPRDB1", "missed LPRDB2", "restored LPRDB1" }, events.OrderBy(e => e.StartsWith("restored")).ThenBy(e => e));
        }

        [Fact]
        public void UsersFilterIsSavedAndLoadedAgain()
        {
            var filter = new Filter<ITracerMessage>(new RepositoryCriteries());
            filter.AddCriteria("Speed", FilterOperation.MORE, 90);
            // Saves the filter under a user key and loads it back as a new filter. Speed MORE 90
            // keeps the message at 95 and drops the one at 40.
            var saver = new RegistryFilterSaver();
            Assert.True(saver.Save("user-42", filter));
            var loaded = saver.Load("user-42");
            var passed = new List<ITracerMessage>();
            loaded.OnFilterMessage += (s, e) => passed.Add(e.Data);
            var client = Client();
            // ProcessTraceMessage filters one message and raises OnFilterMessage when it passes.
            loaded.ProcessTraceMessage(this, new ContainingEventArgs<ITracerMessage>(Detection("fast").CreateTracerMessage(client)));
            var slow = Detection("slow");
            slow.SetParam("speed", 40);
            loaded.ProcessTraceMessage(this, new ContainingEventArgs<ITracerMessage>(slow.CreateTracerMessage(client)));
            Assert.Equal(new[] { "fast" }, passed.Select(m => m.Id));
        }
    }

    /// <summary>
    /// Reads a client's messages by id, as its windows do.
    /// </summary>
    internal sealed class Tracer2
    {
        private readonly TracerClient _client;
        public Tracer2(TracerClient client) { _client = client; }

        /// <summary>
        /// Polls the client's store every 50 ms for up to ten seconds, and returns null if the
        /// message never arrives.
        /// </summary>
        public ITracerMessage Message(string id)
        {
            var deadline = DateTime.Now.AddSeconds(10);
            ITracerMessage msg;
            while ((msg = _client.EventManager[id]) == null && DateTime.Now < deadline)
                Thread.Sleep(50);
            return msg;
        }
    }

    namespace Mock
    {
        /// <summary>
        /// Throws with the error text, so a test using this reporter fails on any archive error.
        /// </summary>
        internal sealed class ArchReporter : VehicleTracer.Interfaces.IArchErrorReporter
        {
            public void ShowVideoArchError(string errorText)
            {
                throw new InvalidOperationException(errorText);
            }
        }
    }
}
