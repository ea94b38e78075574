/*
 * Runs tv_module in the test process. TvModule calls the module's entry point on a background STA
 * thread with a temporary folder as working directory, waits for it to connect to a CoreStub on
 * port 2152, and then drives MainForm in two ways: through core messages (SETUP, ACTIVATE,
 * ADD_EVENT and others) and through its non-public controls, reached by reflection. Every read or
 * change of a control goes through Form.Invoke, so it runs on the UI thread. Modal dialogs are
 * answered by a timer started on that thread, and native standard error is redirected with libc
 * calls to capture what a window drag writes. Each test builds and disposes its own TvModule.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc;
using tv_module;
using tv_module.CustomControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// tv_module as its start runs it (Program.Main) on a UI thread of its own, against a core on
    /// port 2152, in a folder of its own for Filters.json.
    /// </summary>
    internal sealed class TvModule : IDisposable
    {
        /// <summary>
        /// x, y, w and h are percentages of the screen's size. Servers 1 and 2 are named North and
        /// South. max_incidents 3 and auto_del_single_phase 120 shape the incident list, and camera
        /// c1 is the one known camera.
        /// </summary>
        public const string Setup = "TV_MODULE|5|SETUP|x<10>,y<20>,w<50>,h<40>,monitor<0>,TS_MODULES.srv_id.count<2>,TS_MODULES.srv_id.0<1>,TS_MODULES.srv_name.0<North>,TS_MODULES.srv_id.1<2>,TS_MODULES.srv_name.1<South>,max_incidents<3>,auto_del_single_phase<120>,auto_del_two_phase<1>,allowed_move<1>,CAM.c1<127.0.0.1>";
        /// <summary>
        /// Filters.json is written to and read from this folder, because it is the module's working
        /// directory.
        /// </summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "tv_module_test");

        public readonly CoreStub Core = new CoreStub(2152);
        public readonly MainForm Form;
        private readonly Thread _ui;
        private readonly string _directory = Environment.CurrentDirectory;

        public TvModule()
        {
            Directory.CreateDirectory(Folder);
            // The working directory is process-wide, so the test process uses this folder too
            // until Dispose puts the old one back.
            Environment.CurrentDirectory = Folder;
            _ui = new Thread(() =>
            {
                // With a handler attached, an exception on the UI thread is written to the console
                // instead of being shown in WinForms' default error dialog.
                Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
                // Main is invoked with no arguments on this thread. The thread is a background
                // one, so it cannot keep the test process running on its own.
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, null);
            }) { IsBackground = true };
            // WinForms needs a single-threaded apartment, and it must be set before the thread
            // starts.
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            Assert.True(Core.Accept(TimeSpan.FromSeconds(30)));
            // Single fails if the module opened no MainForm or more than one.
            Form = Application.OpenForms.OfType<MainForm>().Single();
            // The core's messages are handed to the window's thread once its handle is made: under
            // Mono that is after Load, where the connection is made.
            Assert.NotNull(Poll.Until(() => Form.InvokeRequired ? "" : null));
        }

        /// <summary>
        /// Invoke runs f on the UI thread, waits for it and returns its result as object, which is
        /// cast back to T.
        /// </summary>
        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }

        public void Ui(Action a) { Form.Invoke(a); }

        public static T Field<T>(object o, string name)
        {
            // Looks the field up by name on the object's runtime type, public or not. A private
            // field declared in a base class is not found this way, and an unknown name ends in a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        public StatisticPanel Statistic { get { return Field<StatisticPanel>(Form, "_statisticPanel"); } }
        public IncidentPanel Incidents { get { return Field<IncidentPanel>(Form, "_incidentPanel"); } }

        public ListView List(Control panel, string name) { return Field<ListView>(panel, name); }

        /// <summary>
        /// Sends the lines, then waits until the UI thread has handled them.
        /// </summary>
        public void Send(params string[] lines)
        {
            // The lines go to the module in order over its single connection.
            foreach (var line in lines)
                Core.Send(line);
            Thread.Sleep(300);
            // The sleep lets the module receive the lines. The empty Invoke is queued behind the
            // work already posted to the UI thread, so it returns only after that work has run.
            Ui(() => { });
        }

        public string[][] Rows(ListView list)
        {
            // Each row becomes the texts of its subitems, column 0 first, read on the UI thread.
            return Ui(() => list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
        }

        /// <summary>
        /// The modal window that the action opens, found by a timer of the UI thread, is handed to
        /// answer.
        /// </summary>
        public void Modal(Action open, Func<Form, bool> isIt, Action<Form> answer)
        {
            bool answered = false;
            // BeginInvoke leaves the test thread free while open shows a modal dialog on the UI
            // thread and blocks there.
            Form.BeginInvoke(new Action(() =>
            {
                // Created on the UI thread before open, the timer keeps ticking inside the
                // dialog's modal loop every 300 ms.
                var timer = new System.Windows.Forms.Timer { Interval = 300 };
                timer.Tick += (s, e) =>
                {
                    // OpenForms is copied to a list, then searched for the first form that isIt
                    // accepts; until one exists the tick does nothing.
                    var dialog = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(isIt);
                    if (dialog == null)
                        return;
                    timer.Stop();
                    answer(dialog);
                    answered = true;
                };
                timer.Start();
                // For a modal dialog, open returns only after answer has closed it, and only then
                // is the timer disposed.
                open();
                timer.Dispose();
            }));
            // answered is set on the UI thread after answer runs, and the test thread polls for
            // it.
            Assert.NotNull(Poll.Until(() => answered ? "" : null));
        }

        public static string[] Reports(DateTime since, string text)
        {
            // Reports are looked for as files in the temporary ReportViewer folder whose last
            // write time is at or after since and whose text contains text.
            string folder = Path.Combine(Path.GetTempPath(), "ReportViewer");
            string[] reports = null;
            // Up to 100 tries, 100 ms apart, about 10 s in all, stopping at the first try that
            // finds a match. If the folder never appears the result is null; if it exists but
            // holds no match, an empty array.
            for (int i = 0; i < 100 && (reports == null || reports.Length == 0); i++, Thread.Sleep(100))
                reports = Directory.Exists(folder)
                    ? Directory.GetFiles(folder).Where(f => File.GetLastWriteTime(f) >= since).Select(File.ReadAllText).Where(t => t.Contains(text)).ToArray()
                    : null;
            return reports;
        }

        public void Dispose()
        {
            try
            {
                // The form is closed on its own thread only while the UI thread still runs, and
                // then Main gets up to 10 s to return.
                if (_ui.IsAlive)
                    Form.Invoke(new Action(Form.Close));
                _ui.Join(10000);
            }
            finally
            {
                // The stub's port and the working directory are released in finally, so a failed
                // close still frees them for the next test.
                Core.Dispose();
                Environment.CurrentDirectory = _directory;
            }
        }
    }

    public class TvModuleTests
    {
        private static string Event(string id, string analytic = "TrafficJamAnalytic", int status = 0, string ts = "1", int lane = 2, DateTime? time = null, string start = "", string cam = "c1")
        {
            // timestamp is milliseconds since the Unix epoch of time, or of now when no time is
            // given; one second after the epoch gives 1000. Status 1 with start_event_id names the
            // event that this one ends.
            long ms = (long)((time ?? DateTime.UtcNow) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
            return "TV_MODULE|5|ADD_EVENT|status<" + status + ">,analytic_id<" + analytic + ">,ts_id<" + ts + ">,cam_id<" + cam + ">,timestamp<" + ms + ">,lane<" + lane + ">,event_id<" + id + ">,start_event_id<" + start + ">";
        }

        [DllImport("libc")] private static extern int dup(int fd);
        [DllImport("libc")] private static extern int dup2(int fd, int fd2);
        [DllImport("libc")] private static extern int close(int fd);
        [DllImport("libc")] private static extern int creat(string path, int mode);

        /// <summary>
        /// What native code writes to the process's standard error while the action runs.
        /// </summary>
        private static string NativeError(Action action)
        {
            string file = Path.GetTempFileName();
            // dup keeps a copy of descriptor 2, the real standard error, so it can be put back
            // afterwards; creat opens the temporary file to receive the output.
            int saved = dup(2), target = creat(file, 420);
            // From here until the finally, anything written to descriptor 2 goes to the file.
            dup2(target, 2);
            try
            {
                action();
            }
            finally
            {
                // Descriptor 2 is put back even if the action throws, and the two extra
                // descriptors are closed before the file is read.
                dup2(saved, 2);
                close(target);
                close(saved);
            }
            return File.ReadAllText(file);
        }

        [Fact]
        public void SetupPlacesTheWindowAndTheCoreShowsHidesAndClearsIt()
        {
            using (var tv = new TvModule())
            {
                // An event sent before SETUP, used to check that SETUP drops it.
                tv.Send(Event("before"));
                tv.Send(TvModule.Setup + ",clean_statistic<never>", "TV_MODULE|5|ACTIVATE|");
                // The expected screen is the first one ordered by left, then top edge.
                var screen = tv.Ui(() => Screen.AllScreens.OrderBy(s => s.Bounds.Left).ThenBy(s => s.Bounds.Top).First());
                // On a 1920×1080 screen whose working area starts at (0, 0), the expected
                // rectangle is (192, 216, 960, 432): 10% and 20% offsets, half the width and 40%
                // of the height.
                Assert.Equal(new Rectangle(screen.WorkingArea.Left + screen.Bounds.Width * 10 / 100, screen.WorkingArea.Top + screen.Bounds.Height * 20 / 100, screen.Bounds.Width / 2, screen.Bounds.Height * 40 / 100), tv.Ui(() => tv.Form.Bounds));
                Assert.True(tv.Ui(() => tv.Form.Visible));
                // The incident tab starts again: the event before the setup is gone with its store.
                Assert.Null(tv.Ui(() => TvModule.Field<DetectorIncidents>(tv.Incidents, "_detectorIncidents").GetIncident("before")));
                // clean_statistic never leaves the cleaning timer off.
                Assert.False(tv.Ui(() => TvModule.Field<System.Windows.Forms.Timer>(tv.Form, "TimerCleanStatistic").Enabled));

                tv.Send("TV_MODULE|5|DEACTIVATE|");
                Assert.False(tv.Ui(() => tv.Form.Visible));
                tv.Send("TV_MODULE|5|ACTIVATE|", Event("e1"));
                Assert.Single(tv.Rows(tv.List(tv.Incidents, "listViewIncidents")));
                // DELETE hides the form, empties the incident list and sets every count back to
                // zero.
                tv.Send("TV_MODULE|5|DELETE|");
                Assert.False(tv.Ui(() => tv.Form.Visible));
                Assert.Empty(tv.Rows(tv.List(tv.Incidents, "listViewIncidents")));
                // Cells from index 2 on hold the counts, and none of them may be nonzero.
                Assert.DoesNotContain(tv.Rows(tv.List(tv.Statistic, "listViewOnline")), r => r.Skip(2).Any(c => c != "0"));
            }
        }

        [Fact]
        public void EventIsCountedAndListedAndItsIncidentGetsItsFrame()
        {
            using (var tv = new TvModule())
            {
                // Two jam events, one on camera c9, and one VehicleTransitAnalytic passage whose
                // type and subtype are spliced into the line before cam_id.
                tv.Send(TvModule.Setup + ",clean_statistic<never>", Event("e1"), Event("e2", cam: "c9"), Event("car", "VehicleTransitAnalytic", lane: 1).Replace(",cam_id", ",type<Car>,subtype<Sedan>,cam_id"));
                var online = tv.Rows(tv.List(tv.Statistic, "listViewOnline"));
                // Cells 2 and 3 are counts for lanes 1 and 2. The two jams were on lane 2, giving
                // "0", "2"; the passage was on lane 1 and shows as type:subtype.
                Assert.Equal(new[] { "", "Traffic jam", "0", "2" }, online.Single(r => r[1] == "Traffic jam"));
                Assert.Equal(new[] { "", "Car:Sedan", "1", "0" }, online.Single(r => r[1] == "Car:Sedan"));
                // The tab's title counts the two events; the passage is not included.
                Assert.Equal("Events 2", tv.Ui(() => TvModule.Field<TabPage>(tv.Statistic, "tabPageOnline").Text));

                // Each incident row names the server of ts_id 1, North, and the event's title.
                Assert.Equal(new[] { new[] { "North", "Traffic jam" }, new[] { "North", "Traffic jam" } }, tv.Rows(tv.List(tv.Incidents, "listViewIncidents")));
                var incidents = tv.Ui(() => TvModule.Field<DetectorIncidents>(tv.Incidents, "_detectorIncidents"));
                Assert.NotNull(tv.Ui(() => incidents.GetIncident("e1").Image));
                // No video server is known for camera c9.
                Assert.Null(tv.Ui(() => incidents.GetIncident("e2").Image));
            }
        }

        [Fact]
        public void IncidentsGoOnTheirEndMessageAfterTheirTimeAndAboveTheMaximum()
        {
            using (var tv = new TvModule())
            {
                var list = tv.List(tv.Incidents, "listViewIncidents");
                // The end message for jam removes its incident, so the list stays empty.
                tv.Send(TvModule.Setup + ",clean_statistic<never>", Event("jam"), Event("end", status: 1, start: "jam"));
                Assert.Empty(tv.Rows(list));

                // Single-phase: gone once older than auto_del_single_phase; a two-phase one stays.
                tv.Send(Event("fast", "OverspeedAnalytic", time: DateTime.UtcNow.AddSeconds(-119)), Event("stop", "VehicleStopAnalytic", time: DateTime.UtcNow.AddSeconds(-300)));
                // At sending, the overspeed is 119 s old, inside auto_del_single_phase's 120, so
                // it shows; it must go within the next 5 s. The stop is 300 s old and still
                // listed.
                Assert.Equal(2, tv.Rows(list).Length);
                Assert.NotNull(Poll.Until(() => tv.Rows(list).Length == 1 ? "" : null, 5));
                Assert.Equal("Stopped vehicle", tv.Rows(list).Single()[1]);

                // Three more incidents with max_incidents 3 push out the oldest ones.
                tv.Send(Event("a1"), Event("a2"), Event("a3"));
                var incidents = tv.Ui(() => TvModule.Field<DetectorIncidents>(tv.Incidents, "_detectorIncidents"));
                Assert.Equal(3, tv.Rows(list).Length);
                // stop, the oldest, is gone from the store as well as from the list.
                Assert.Null(tv.Ui(() => incidents.GetIncident("stop")));
                Assert.NotNull(tv.Ui(() => incidents.GetIncident("a1")));
            }
        }

        [Fact]
        public void SelectedIncidentShowsItsFrameIsPrintedAndCleanAsksFirst()
        {
            var started = DateTime.Now.AddSeconds(-1);
            using (var tv = new TvModule())
            {
                // Incident e1 is on lane 3, and e2 on the default lane 2.
                tv.Send(TvModule.Setup + ",clean_statistic<never>", Event("e1", lane: 3), Event("e2"));
                tv.Ui(() => TvModule.Field<ButtonCustom>(tv.Form, "IncidentsBtn").PerformClick());
                var list = tv.List(tv.Incidents, "listViewIncidents");
                // Selecting the first row, e1, fills the picture and both labels from that
                // incident.
                tv.Ui(() => list.Items[0].Selected = true);
                Assert.NotNull(tv.Ui(() => TvModule.Field<PictureBox>(tv.Incidents, "pictureBoxIncident").Image));
                Assert.Equal("Camera c1", tv.Ui(() => TvModule.Field<Label>(tv.Incidents, "labelInfoCam").Text));
                Assert.Equal("Lane 3: Traffic jam", tv.Ui(() => TvModule.Field<Label>(tv.Incidents, "labelInfoIncident").Text));

                tv.Ui(() => TvModule.Field<ButtonCustom>(tv.Incidents, "buttonPrintIncidents").PerformClick());
                // Printing writes a report file for incident e1 to the ReportViewer folder; it
                // names IncidentReport.rst and holds the lane, the server and an image.
                var report = TvModule.Reports(started, "<lane>Lane 3</lane>");
                Assert.Contains(report, r => r.Contains("IncidentReport.rst") && r.Contains("<detector>North</detector>") && r.Contains("<image>"));

                var clean = TvModule.Field<ButtonCustom>(tv.Incidents, "CleanIncidents");
                Func<Form, bool> question = f => f.Text == "Warning";
                // Opens the clean question through Modal and clicks the button whose text matches
                // once the & mnemonic is removed.
                Action<string> answer = text => tv.Modal(() => clean.PerformClick(), question, f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick());
                answer("No");
                // No keeps both rows; Yes below clears the list.
                Assert.Equal(2, tv.Rows(list).Length);
                answer("Yes");
                Assert.Empty(tv.Rows(list));
            }
        }

        [Fact]
        public void IntervalIsAskedOfTheCoreAndItsCompressedStatisticLoads()
        {
            using (var tv = new TvModule())
            {
                tv.Send(TvModule.Setup + ",clean_statistic<never>");
                var from = new DateTime(2026, 12, 1, 8, 0, 0);
                // With the archive tab chosen and an interval of one hour, Request asks the core
                // for statistics.
                tv.Ui(() =>
                {
                    TvModule.Field<TabControl>(tv.Statistic, "tabControlStatistic").SelectedTab = TvModule.Field<TabPage>(tv.Statistic, "tabPageArchive");
                    TvModule.Field<DateTimePicker>(tv.Statistic, "dateTimePickerFrom").Value = from;
                    TvModule.Field<DateTimePicker>(tv.Statistic, "dateTimePickerTo").Value = from.AddHours(1);
                    TvModule.Field<ButtonCustom>(tv.Statistic, "buttonRequest").PerformClick();
                });
                var react = tv.Core.WaitFor(m => m.Action == "GET_STATISTIC");
                // The request goes out as a REACT for TV_MODULE 5.
                Assert.Equal("REACT TV_MODULE", react.SourceType);
                Assert.Equal("5", react.SourceId);
                var epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // from and to are the pickers' local times converted to UTC milliseconds since the
                // epoch.
                Assert.Equal((long)(from.ToUniversalTime() - epoch).TotalMilliseconds, long.Parse(react.GetParam("from")));
                Assert.Equal((long)(from.AddHours(1).ToUniversalTime() - epoch).TotalMilliseconds, long.Parse(react.GetParam("to")));

                // The answer gives one count per lane for each analytic or vehicle type: 4
                // overspeeds on lane 1 land in cell 2, and 7 trucks on lane 2 in cell 3.
                tv.Send("TV_MODULE|5|ADD_COMPRESS_EVENTS|ts_id<2>,data<[{\"analytic_id\":\"OverspeedAnalytic\",\"parameters\":[{\"lane\":\"1\",\"count\":\"4\"},{\"lane\":\"3\",\"count\":\"\"}]}]>",
                    "TV_MODULE|5|ADD_COMPRESS_PROTOCOLS|ts_id<2>,data<[{\"type\":\"Truck\",\"subtype\":\"Heavy\",\"parameters\":[{\"lane\":\"2\",\"count\":\"7\"}]}]>");
                var archive = tv.Rows(tv.List(tv.Statistic, "listViewArchive"));
                Assert.Equal(new[] { "", "Overspeed", "4", "0" }, archive.Single(r => r[1] == "Overspeed"));
                Assert.Equal(new[] { "", "Truck:Heavy", "0", "7" }, archive.Single(r => r[1] == "Truck:Heavy"));
                // The online tab has none of them.
                Assert.DoesNotContain(tv.Rows(tv.List(tv.Statistic, "listViewOnline")), r => r[1] == "Truck:Heavy");
            }
        }

        /// <summary>
        /// A click on the mark of the filter dialog's row of that text; false when the row lies
        /// outside its list.
        /// </summary>
        private static bool Click(Form dialog, string list, string text)
        {
            // The mark is the row's first subitem, found through the text of its second.
            var view = TvModule.Field<ListView>(dialog, list);
            // Single fails if no row, or more than one, has this text.
            var mark = view.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == text).SubItems[0].Bounds;
            var point = new System.Drawing.Point(mark.X + mark.Width / 2, mark.Y + mark.Height / 2);
            // The centre of the mark has to lie inside both the list's client area and the
            // dialog's; a row scrolled out of view or cut off returns false.
            if (!view.ClientRectangle.Contains(point) || !dialog.ClientRectangle.Contains(dialog.PointToClient(view.PointToScreen(point))))
                return false;
            Cursor.Position = view.PointToScreen(point);
            // Control.OnClick is protected, so it is called through reflection while the cursor
            // rests on the mark.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(view, new object[] { EventArgs.Empty });
            return true;
        }

        /// <summary>
        /// Whether the button lies inside the window.
        /// </summary>
        private static bool Inside(TvModule tv, Control panel, string button)
        {
            return tv.Ui(() =>
            {
                var control = TvModule.Field<Control>(panel, button);
                // The control must be visible, and its whole client rectangle, in screen
                // coordinates, must lie inside the form's.
                return control.Visible && tv.Form.RectangleToScreen(tv.Form.ClientRectangle).Contains(control.RectangleToScreen(control.ClientRectangle));
            });
        }

        [Fact]
        public void StatisticFilterLeavesOutWhatItMarksAndPrintTakesTheInterval()
        {
            var started = DateTime.Now.AddSeconds(-1);
            using (var tv = new TvModule())
            {
                // A window 40 percent wide, so the filter dialog and the print button are checked
                // at that width.
                tv.Send(TvModule.Setup.Replace("w<50>", "w<40>") + ",clean_statistic<never>");
                var tabs = TvModule.Field<TabControl>(tv.Statistic, "tabControlStatistic");
                tv.Ui(() =>
                {
                    tabs.SelectedTab = TvModule.Field<TabPage>(tv.Statistic, "tabPageArchive");
                    // Request is clicked with the default interval, so the archive lists the
                    // answers sent below.
                    TvModule.Field<ButtonCustom>(tv.Statistic, "buttonRequest").PerformClick();
                });
                // ADD_TYPES supplies the vehicle types that the filter dialog lists. Server 1
                // sends Overspeed 4 and Traffic jam 2; server 2 sends Traffic jam 5, Lost cargo 1
                // and Truck:Heavy 3, all on lane 1.
                tv.Send("TV_MODULE|5|ADD_TYPES|data<[{\"type\":\"Car\",\"subtype\":\"Sedan\"},{\"type\":\"Truck\",\"subtype\":\"Heavy\"}]>",
                    "TV_MODULE|5|ADD_COMPRESS_EVENTS|ts_id<1>,data<[{\"analytic_id\":\"OverspeedAnalytic\",\"parameters\":[{\"lane\":\"1\",\"count\":\"4\"}]},{\"analytic_id\":\"TrafficJamAnalytic\",\"parameters\":[{\"lane\":\"1\",\"count\":\"2\"}]}]>",
                    "TV_MODULE|5|ADD_COMPRESS_EVENTS|ts_id<2>,data<[{\"analytic_id\":\"TrafficJamAnalytic\",\"parameters\":[{\"lane\":\"1\",\"count\":\"5\"}]},{\"analytic_id\":\"LostCargoAnalytic\",\"parameters\":[{\"lane\":\"1\",\"count\":\"1\"}]}]>",
                    "TV_MODULE|5|ADD_COMPRESS_PROTOCOLS|ts_id<2>,data<[{\"type\":\"Truck\",\"subtype\":\"Heavy\",\"parameters\":[{\"lane\":\"1\",\"count\":\"3\"}]}]>");
                Assert.Contains(tv.Rows(tv.List(tv.Statistic, "listViewArchive")), r => r[1] == "Lost cargo");
                string[] vehicles = null;
                bool[] shown = null;
                tv.Modal(() => TvModule.Field<ButtonCustom>(tv.Statistic, "buttonFilter").PerformClick(), f => f is StatisticFilterForm, f =>
                {
                    var filters = TvModule.Field<StatisticFilters>(f, "Filters");
                    vehicles = filters.Vehicles.Select(v => v.param).ToArray();
                    // Setting IsCollaps false marks an entry, and marked entries are left out:
                    // here Overspeed and server 1.
                    filters.Events.Single(e => e.param == "OverspeedAnalytic").IsCollaps = false;
                    filters.Tss.Single(t => t.param == "1").IsCollaps = false;
                    // The seventh event and a vehicle type are marked with a click on their mark,
                    // where the dialog shows them.
                    shown = new[] { Click(f, "listViewEvents", "Lost cargo"), Click(f, "listViewVehicles", "Truck:Heavy") };
                    // OK applies the marks to the archive.
                    TvModule.Field<ButtonCustom>(f, "buttonOk").PerformClick();
                });
                Assert.Equal(new[] { "Car:Sedan", "Truck:Heavy" }, vehicles);
                // Both rows lay inside the dialog, so both clicks were made.
                Assert.Equal(new[] { true, true }, shown);
                var archive = tv.Rows(tv.List(tv.Statistic, "listViewArchive"));
                Assert.DoesNotContain(archive, r => r[1] == "Overspeed" || r[1] == "Lost cargo" || r[1] == "Truck:Heavy");
                // Only server 2's 5 jams remain once server 1 is left out. The row has a single
                // lane cell, because all the data is on lane 1.
                Assert.Equal(new[] { "", "Traffic jam", "5" }, archive.Single(r => r[1] == "Traffic jam"));

                Assert.True(Inside(tv, tv.Statistic, "buttonPrint"));
                tv.Ui(() => TvModule.Field<ButtonCustom>(tv.Statistic, "buttonPrint").PerformClick());
                // The statistic report names server 2, South, the interval, and the cell 5.
                var report = TvModule.Reports(started, "<detector>South</detector>");
                Assert.Contains(report, r => r.Contains("StatisticReport.rst") && r.Contains("<interval>") && r.Contains("<cell>5</cell>"));
            }
        }

        [Fact]
        public void StatisticIsCleanedAtTheNextDayWeekOrMonth()
        {
            using (var tv = new TvModule())
            {
                var timer = TvModule.Field<System.Windows.Forms.Timer>(tv.Form, "TimerCleanStatistic");
                var now = DateTime.Now;
                var day = now.Date.AddDays(1);
                // Finds the next Monday, a week on when today is Monday. For example, on a
                // Wednesday DayOfWeek − Monday is 2, (7 + 2) % 7 is 2, and 7 − 2 gives 5 days
                // ahead.
                var week = now.Date.AddDays(7 - (7 + (now.DayOfWeek - DayOfWeek.Monday)) % 7);
                var month = new DateTime(now.Year, now.Month, 1).AddMonths(1);
                foreach (var next in new[] { Tuple.Create("day", day), Tuple.Create("week", week), Tuple.Create("month", month) })
                {
                    tv.Send(TvModule.Setup + ",clean_statistic<" + next.Item1 + ">");
                    Assert.True(tv.Ui(() => timer.Enabled));
                    // The interval must lie between the time left measured now, less 5 s of slack,
                    // and the time left measured from the earlier now, plus 1 ms. Both bounds are
                    // capped at int.MaxValue ms, about 24.8 days, which a month can exceed.
                    Assert.InRange(tv.Ui(() => timer.Interval), Math.Min(int.MaxValue, (next.Item2 - DateTime.Now).TotalMilliseconds) - 5000, Math.Min(int.MaxValue, (next.Item2 - now).TotalMilliseconds) + 1);
                }

                var tick = typeof(MainForm).GetMethod("TimerCleanStatistic_Tick", BindingFlags.Instance | BindingFlags.NonPublic);
                var online = tv.List(tv.Statistic, "listViewOnline");
                tv.Send(Event("e1"));
                // A tick before the time (a step of a long wait) keeps the counts.
                tv.Ui(() => tick.Invoke(tv.Form, new object[] { null, EventArgs.Empty }));
                Assert.Contains(tv.Rows(online), r => r[1] == "Traffic jam" && r[3] == "1");
                // With _cleanTime moved a second into the past, the next tick cleans the counts.
                typeof(MainForm).GetField("_cleanTime", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tv.Form, DateTime.Now.AddSeconds(-1));
                tv.Ui(() => tick.Invoke(tv.Form, new object[] { null, EventArgs.Empty }));
                Assert.Contains(tv.Rows(online), r => r[1] == "Traffic jam" && r[3] == "0");
                // Lane 2's jam count went from 1 to 0, and the timer is still enabled.
                Assert.True(tv.Ui(() => timer.Enabled));
            }
        }

        [Fact]
        public void TabButtonsSwitchTheWindowIsDraggedAndFiltersAreKeptToTheNextStart()
        {
            // Filters.json is deleted first so that the file checked after the first run comes
            // from this test.
            File.Delete(Path.Combine(TvModule.Folder, "Filters.json"));
            using (var tv = new TvModule())
            {
                var table = TvModule.Field<TableLayoutPanel>(tv.Form, "tableLayoutPanelForm");
                // In the narrowest window that a SETUP gives, both panels show their buttons.
                tv.Send(TvModule.Setup.Replace("w<50>", "w<40>") + ",clean_statistic<never>");
                // Row 2 of the layout holds the shown panel; the other one is taken out of the
                // table.
                Assert.Same(tv.Statistic, tv.Ui(() => table.GetControlFromPosition(0, 2)));
                Assert.True(Inside(tv, tv.Statistic, "buttonFilter") && Inside(tv, tv.Statistic, "buttonPrint"));
                tv.Ui(() => TvModule.Field<ButtonCustom>(tv.Form, "IncidentsBtn").PerformClick());
                Assert.Same(tv.Incidents, tv.Ui(() => table.GetControlFromPosition(0, 2)));
                Assert.True(Inside(tv, tv.Incidents, "buttonPrintIncidents") && Inside(tv, tv.Incidents, "CleanIncidents"));
                Assert.False(tv.Ui(() => table.Controls.Contains(tv.Statistic)));
                // The pressed state follows the tab button clicked last.
                Assert.True(TvModule.Field<ButtonCustom>(tv.Form, "IncidentsBtn").IsPressed);
                Assert.False(TvModule.Field<ButtonCustom>(tv.Form, "StaisticBtn").IsPressed);
                tv.Ui(() => TvModule.Field<ButtonCustom>(tv.Form, "StaisticBtn").PerformClick());
                Assert.Same(tv.Statistic, tv.Ui(() => table.GetControlFromPosition(0, 2)));

                // The title drags the window where the setup allows it: the user32 stand-in writes
                // the calls it takes to standard error.
                var move = typeof(MainForm).GetMethod("MoveForm", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<string, string> drag = setup =>
                {
                    tv.Send(setup);
                    // MoveForm is called as if the left button were pressed at (5, 5), and
                    // whatever native code writes to standard error during the call is returned.
                    return NativeError(() => tv.Ui(() => move.Invoke(tv.Form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) })));
                };
                // With allowed_move 1, the output holds a DefWindowProc call for the form's handle
                // with these arguments; with allowed_move 0, nothing is written.
                Assert.Contains("DefWindowProc(" + tv.Ui(() => tv.Form.Handle) + ", 274, 0xf012", drag(TvModule.Setup + ",clean_statistic<never>"));
                Assert.Equal("", drag(TvModule.Setup.Replace("allowed_move<1>", "allowed_move<0>") + ",clean_statistic<never>"));

                // The filter added to the static _statisticFilters is written to Filters.json when
                // the module closes, as the check after the using block shows.
                tv.Ui(() => MainForm._statisticFilters.Events.Add(new StatisticFilter { name = "Overspeed", param = "OverspeedAnalytic", IsCollaps = false }));
            }
            Assert.Contains("OverspeedAnalytic", File.ReadAllText(Path.Combine(TvModule.Folder, "Filters.json")));
            // Resetting the static filters means any event filter seen after the second start must
            // have come from the file.
            MainForm._statisticFilters = new StatisticFilters();
            using (var tv = new TvModule())
            {
                // Polls until the loaded filters hold an event; its param and mark must match the
                // saved one.
                var loaded = Poll.Until(() => MainForm._statisticFilters.Events.FirstOrDefault());
                Assert.Equal("OverspeedAnalytic", loaded.param);
                Assert.False(loaded.IsCollaps);
            }
            File.Delete(Path.Combine(TvModule.Folder, "Filters.json"));
        }
    }
}
