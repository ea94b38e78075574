/*
 * Runs the plate search program end to end and checks what its window, its database writes and its
 * exports produce. PlateSearchFixture clears the shared settings and starts the program's entry
 * point on a background STA thread. It then polls Application.OpenForms until a Form1 with a
 * handle appears. Every test in the "PlateSearch" collection shares that one window, the tests run
 * one at a time, and Ui marshals each call onto the window with Form.Invoke. Each test's
 * constructor resets the plates tab and both filter panels. The helpers set filters, call
 * Form1.Search, block on the panel's OnComplete, and then read the DataTable bound to the grid or
 * count rows in user_actions. Dispose closes the window and puts back the synchronization
 * context's static control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Misc.Database.Implementation;
using VehiclePlateSearch;
using VehiclePlateSearch.AdditionallyUI;
using VehiclePlateSearch.Details;
using VehiclePlateSearch.Misc;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The plate search as its start runs it (Program.Main with the example settings file) on a UI
    /// thread of its own, against the SQL Server stand-in and its data set.
    /// </summary>
    public class PlateSearchFixture : IDisposable
    {
        /// <summary>
        /// Stays null if no Form1 with a created handle appeared during the constructor's polling,
        /// and every Ui call goes through it.
        /// </summary>
        public readonly Form1 Form;
        private readonly Thread _ui;

        public PlateSearchFixture()
        {
            // The plate search is a process of its own: no detector, camera or radar settings of
            // the other tests' VehicleTracer clients.
            ((System.Collections.IDictionary)typeof(VehicleTracerCommon.GlobalSetting).GetField("_settings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(VehicleTracerCommon.GlobalSetting.Handle)).Clear();
            // This path is passed as the only element of the args array that the entry point
            // receives.
            string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlateSearchSettings.example.xml");
            _ui = new Thread(() =>
            {
                // Mono's DataGridView can fail painting a grid whose rows were just rebound; the
                // failure is printed and the window goes on.
                Application.ThreadException += (s, e) => Console.WriteLine(e.Exception);
                // Mono's WindowsFormsSynchronizationContext posts every await's continuation to one
                // control, made on the thread that first used it (an earlier test's); here it is
                // made on this UI thread, as in the program.
                var invoke = new Control();
                // The handle is created here, before the entry point runs, so the control can take
                // posted continuations from the program's first await.
                invoke.CreateControl();
                _invokeControl.SetValue(null, invoke);
                // Invoke blocks this thread inside the program's message loop until its main form
                // closes. The entry point's string[] parameter is wrapped in an object[] for
                // reflection.
                typeof(Form1).Assembly.EntryPoint.Invoke(null, new object[] { new[] { settings } });
            }) { IsBackground = true };
            // The apartment state can only be set before Start, and Windows Forms windows and
            // common dialogs expect STA.
            _ui.SetApartmentState(ApartmentState.STA);
            _ui.Start();
            // Polls at most 300 times with 100 ms sleeps, about 30 s in all, and stops as soon as
            // a Form1 has a created handle. Form is read from the test thread, not the UI thread.
            for (int i = 0; i < 300 && (Form == null || !Form.IsHandleCreated); i++)
            {
                Thread.Sleep(100);
                Form = Application.OpenForms.OfType<Form1>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Reflection on the private static field that holds the control every await continuation
        /// is posted to.
        /// </summary>
        private static readonly FieldInfo _invokeControl = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the control from
        /// before the UI thread replaces it. Dispose writes it back for later tests.
        /// </summary>
        private readonly object _previousInvokeControl = _invokeControl.GetValue(null);

        /// <summary>
        /// Runs f on the UI thread and blocks until it returns. Invoke returns object, hence the
        /// cast.
        /// </summary>
        public T Ui<T>(Func<T> f) { return (T)Form.Invoke(f); }

        public void Ui(Action a) { Form.Invoke(a); }

        /// <summary>
        /// Closing the form ends the program's message loop, so the entry point returns and the
        /// thread can finish. Join waits at most 10 s, and the static control is restored either
        /// way.
        /// </summary>
        public void Dispose()
        {
            Form.Invoke(new Action(Form.Close));
            _ui.Join(10000);
            _invokeControl.SetValue(null, _previousInvokeControl);
        }
    }

    /// <summary>
    /// With one collection fixture and parallelization off, the window is created once, shared by
    /// every test class in the collection, and disposed after the last of them.
    /// </summary>
    [CollectionDefinition("PlateSearch", DisableParallelization = true)]
    public class PlateSearchCollection : ICollectionFixture<PlateSearchFixture> { }

    [Collection("PlateSearch")]
    public class VehiclePlateSearchTests
    {
        /// <summary>
        /// Tests read the program's database directly through this string, to count logged actions
        /// and to fetch full rows.
        /// </summary>
        private const string Psim = "Data Source=127.0.0.1,1433;Initial Catalog=psim;User ID=sa;Password=sa";
        private readonly PlateSearchFixture _app;
        private readonly Form1 _form;
        private readonly SearchPanelControl _panel;

        /// <summary>
        /// xUnit builds this class anew for each test, so the tab and filters are reset before
        /// every test, whatever the previous one left set.
        /// </summary>
        public VehiclePlateSearchTests(PlateSearchFixture app)
        {
            _app = app;
            _form = app.Form;
            _panel = _form.searchPanel;
            _app.Ui(() =>
            {
                _form.tabs.SelectedTab = _form.platesPage;
                _form.filterPanel.Reset();
                _form.eventFilterPanel.Reset();
            });
        }

        /// <summary>
        /// Reads a public or non-public instance field by name through reflection. An unknown name
        /// makes GetField return null, and the call then throws.
        /// </summary>
        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>
        /// Searches the whole control tree below parent. First throws InvalidOperationException
        /// when nothing has that name.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).First();
        }

        /// <summary>
        /// Relies on the CheckedListBox being the first child of the filter's first child.
        /// </summary>
        private static CheckedListBox List(CheckListFilter filter)
        {
            return (CheckedListBox)filter.Controls[0].Controls[0];
        }

        /// <summary>
        /// The panel keeps its grid in a private field, so the grid is read by reflection.
        /// </summary>
        private DataGridView Grid { get { return Field<DataGridView>(_panel, "_dataGrid"); } }

        /// <summary>
        /// Reads "numbers.text" from every row of the DataTable bound to the grid, on the UI
        /// thread.
        /// </summary>
        private string[] Plates()
        {
            return _app.Ui(() => ((DataTable)Grid.DataSource).Rows.Cast<DataRow>().Select(r => r["numbers.text"].ToString()).ToArray());
        }

        /// <summary>
        /// The handler is attached in the same UI call that starts the work, so a completion raised
        /// during start is not missed. The wait is capped at 30 s, and the handler is removed
        /// afterwards so later waits do not stack up.
        /// </summary>
        private void Await(Action start)
        {
            var done = new ManualResetEventSlim();
            DRAREREX.Misc.ContainingEventHandler<long> complete = (s, e) => done.Set();
            _app.Ui(() => { _panel.OnComplete += complete; start(); });
            Assert.True(done.Wait(30000));
            _app.Ui(() => _panel.OnComplete -= complete);
        }

        /// <summary>
        /// setup and Form1.Search run together in one UI call. The plates come back only after
        /// OnComplete.
        /// </summary>
        private string[] Search(Action setup)
        {
            Await(() => { setup(); _form.Search(); });
            return Plates();
        }

        /// <summary>
        /// Counts the operator's rows for an action at or after since. Since is turned to UTC and
        /// moved back one second, so an action logged in the same second still counts. For example,
        /// a start at 10:00:00.8 local compares against 09:59:59.8 in UTC terms when the zone is
        /// UTC+0.
        /// </summary>
        private static int Logged(string action, DateTime since)
        {
            using (var connection = new SqlConnection(Psim))
            using (var command = new SqlCommand("SELECT count(*) FROM dbo.user_actions WHERE action = @a AND action_time >= @t AND user_name = 'operator'", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@a", action);
                command.Parameters.AddWithValue("@t", since.ToUniversalTime().AddSeconds(-1));
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The for's increment sleeps 100 ms after each zero count, for at most 50 tries or about 5
        /// s. It returns the first non-zero count, or 0.
        /// </summary>
        private static int WaitLogged(string action, DateTime since)
        {
            int count = 0;
            for (int i = 0; i < 50 && count == 0; i++, Thread.Sleep(100))
                count = Logged(action, since);
            return count;
        }

        /// <summary>
        /// Picks the first row whose plate matches, and whose detector matches too when one is
        /// given. The first visible cell is used because a DataGridView will not make a hidden cell
        /// current.
        /// </summary>
        private void SelectRow(string plate, string detector = null)
        {
            _app.Ui(() => Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().Select(r => new { r, row = ((DataRowView)r.DataBoundItem).Row })
                .First(r => r.row["numbers.text"].ToString() == plate && (detector == null || r.row["detectors.name"].ToString() == detector)).r.Cells.Cast<DataGridViewCell>().First(c => c.Visible));
        }

        /// <summary>
        /// BeginInvoke does not block the test thread if the key opens a form. Control is added to
        /// the key, so Keys.M arrives as Ctrl+M.
        /// </summary>
        private void Key(Keys key)
        {
            _app.Form.BeginInvoke(new Action(() => Grid.GetType().GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grid, new object[] { new KeyEventArgs(Keys.Control | key) })));
        }

        /// <summary>
        /// Polls about 30 s for a visible form of type T. It returns the last one found, which may
        /// be null or not yet visible.
        /// </summary>
        private static T WaitForm<T>() where T : Form
        {
            T form = null;
            for (int i = 0; i < 300 && (form == null || !form.Visible); i++, Thread.Sleep(100))
                form = Application.OpenForms.OfType<T>().FirstOrDefault();
            return form;
        }

        [Fact]
        public void StartFillsThePickListsFromTheDatabase()
        {
            // Reads the pick list items of a named check list filter on the plates filter panel.
            string[] Items(string name) => _app.Ui(() => List(Find<CheckListFilter>(_form.filterPanel, name)).Items.Cast<object>().Select(o => o.ToString()).ToArray());

            Assert.Equal(new[] { "Gate 1", "Gate 2" }, Items("checkListDetector"));
            Assert.Equal(new[] { "Camera 1", "Camera 2" }, Items("checkListCameras"));
            Assert.Contains("Wanted", Items("checkListLPRDB"));
            Assert.Contains("Kia", Items("checkListBrand"));
            Assert.Contains("Rio", Items("checkListModel"));
            Assert.Contains("truck", Items("checkListType"));
            Assert.Contains("yellow", Items("checkListVehicleColor"));
            Assert.Contains("7", Items("checkListNumberRegionText"));
            Assert.Contains("78", Items("checkListNumberRegion"));
            // Sorted because the test does not rely on the order the countries are listed in.
            Assert.Equal(new[] { "Belarus", "Not specified", "Russia" }, Items("checkListCountries").OrderBy(c => c));
            Assert.Equal(3, _app.Ui(() => Find<CheckListBoxColor>(_form.filterPanel, "chkBox").Items.Count));
            Assert.Equal(new[] { "Not specified", "operator", "supervisor" }, _app.Ui(() => List(Find<CheckListFilter>(_form.eventFilterPanel, "checkListAcceptedUsers")).Items.Cast<object>().Select(o => o.ToString()).ToArray()));
        }

        [Fact]
        public void PlatesAreFoundByTextWildcardFuzzyAndIgnoringSpaces()
        {
            var started = DateTime.Now;
            var plate = _form.filterPanel.platePanelFilter;
            // The data holds two rows with this plate, and both are returned.
            Assert.Equal(new[] { "A123BC77", "A123BC77" }, Search(() => plate.Plate = "A123BC77"));
            // started was taken before the search, so the count covers the action this search
            // logged.
            Assert.True(WaitLogged("SEARCH_PLATES", started) > 0);
            Assert.Equal(new[] { "K777KK77" }, Search(() => plate.Plate = "K*"));
            // With the second operation chosen, both space-separated plates are found. The results
            // are sorted because their order is not fixed.
            Assert.Equal(new[] { "K777KK77", "M777MM50" }, Search(() => { plate.Plate = "K777KK77 M777MM50"; Find<ComboBox>(plate, "comboOperation").SelectedIndex = 1; }).OrderBy(p => p));
            // With fuzzy search on, the text one character short of the plate still finds both of
            // its rows.
            Assert.Equal(new[] { "A123BC77", "A123BC77" }, Search(() => { plate.Plate = "A123BC7"; plate.chFuzzySearch.Checked = true; }));
            // Fuzzy search is turned off first because the filter keeps its state between
            // searches.
            Assert.Empty(Search(() => { plate.chFuzzySearch.Checked = false; plate.Plate = "AB 1234"; }));
            // Only the ignore-spaces box changes. The plate text "AB 1234" stays from the previous
            // step.
            Assert.Equal(new[] { "AB 1234" }, Search(() => plate.chFilterIgnoreSpace.Checked = true));
        }

        [Fact]
        public void DateColourSpeedAndCheckListsNarrowTheSearch()
        {
            var filter = _form.filterPanel;
            Assert.Equal(new[] { "AB 1234", "E001EE78" }, Search(() =>
            {
                // The bound is built in UTC and converted because the picker holds local time.
                filter.datePanelFilter.DateTimeMin = new DateTime(2026, 12, 3, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();
                filter.datePanelFilter.useMinimum = true;
            }).OrderBy(p => p));
            Assert.Equal(new[] { "A123BC77" }, Search(() =>
            {
                // Reset clears the date bound of the previous step, so only the speed narrows this
                // search.
                filter.Reset();
                var speed = Find<VehiclePlateSearch.UI.SpeedPanelFilter>(filter, "speedPanelFilter");
                speed.Minimum = 90;
            }));
            Assert.Equal(new[] { "AB 1234", "K777KK77" }, Search(() =>
            {
                filter.Reset();
                var colours = Find<CheckListBoxColor>(filter, "chkBox");
                // Checks the colour item whose text starts with the given prefix.
                colours.SetItemChecked(colours.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith("#FFFF00")), true);
            }).OrderBy(p => p));
            Assert.Equal(new[] { "B456OP99" }, Search(() =>
            {
                filter.Reset();
                var brands = List(Find<CheckListFilter>(filter, "checkListBrand"));
                brands.SetItemChecked(brands.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "Kamaz"), true);
            }));
        }

        [Fact]
        public void ResultsComeTwentyFiveToAPageAndTheTimeHeaderTogglesTheSort()
        {
            // The pager is a private field of the panel.
            var pager = Field<DRAREREX.Misc.PagingControl.PagingCtrl>(_panel, "pagingCtrl1");
            // An empty setup searches with the reset filters: 31 rows in all, 25 of them on the
            // first page.
            string[] first = Search(() => { });
            Assert.Equal(25, first.Length);
            Assert.Equal(31, _app.Ui(() => pager.ItemsCount));
            Assert.Equal("T0001TT", first[0]);
            // The grid's cells are bound to the rows.
            Assert.Equal("T0001TT", _app.Ui(() => Grid.Rows[0].Cells["numbers.text"].FormattedValue));
            // The ">" button loads the next page, which holds the remaining 31 − 25 = 6 rows.
            Await(() => pager.Controls.OfType<Button>().First(b => b.Text == ">").PerformClick());
            Assert.Equal(6, Plates().Length);
            // A click on the header, as the grid reports it.
            Await(() => typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Grid, new object[] { new DataGridViewCellMouseEventArgs(Grid.Columns["frames.time"].Index, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) }));
            Assert.Equal("T0006TT", Plates()[0]);

            // Searches after the results were scrolled to the right, as the scroll bar's arrow
            // does it, with rows and with none: each grid is painted without a failure.
            var failures = new List<Exception>();
            // Collects exceptions the UI thread reports while painting. The list is locked because
            // the test thread reads it.
            System.Threading.ThreadExceptionEventHandler failed = (s, e) => { lock (failures) failures.Add(e.Exception); };
            _app.Ui(() => Application.ThreadException += failed);
            // "NO SUCH" matches nothing and "" matches all, so the grid is scrolled with rows
            // present and with none.
            foreach (var plate in new[] { "NO SUCH", "", "" })
            {
                _app.Ui(() =>
                {
                    var bar = Grid.Controls.OfType<HScrollBar>().First();
                    // bar.Value is set to 300 inside the argument, and the protected OnScroll then
                    // raises the event the grid listens to.
                    typeof(ScrollBar).GetMethod("OnScroll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ScrollEventArgs(ScrollEventType.SmallIncrement, bar.Value = 300) });
                });
                Assert.Equal(plate == "" ? 25 : 0, Search(() => _form.filterPanel.platePanelFilter.Plate = plate).Length);
            }
            // Refresh forces a paint before the handler is removed, so painting failures land in
            // the list.
            _app.Ui(() => { Grid.Refresh(); Application.ThreadException -= failed; });
            lock (failures) Assert.Empty(failures);
        }

        [Fact]
        public void ContactsAndAlarmsAreSearched()
        {
            var plate = _form.filterPanel.platePanelFilter;
            Await(() =>
            {
                plate.Plate = "A123BC77";
                // Report type 1 gives a table of plates with counts, used here with a delta of 30.
                Find<ComboBox>(plate, "comboBoxTypeReport").SelectedIndex = 1;
                Find<NumericUpDown>(plate, "numericUpDownDelta").Value = 30;
                _form.Search();
            });
            // This report names its column numbers_text, not numbers.text, so Plates cannot read
            // it.
            var contacts = _app.Ui(() => ((DataTable)Grid.DataSource).Rows.Cast<DataRow>().ToDictionary(r => r["numbers_text"].ToString(), r => (int)r["count"]));
            Assert.Equal(new Dictionary<string, int> { { "B456OP99", 1 }, { "M777MM50", 1 } }, contacts);
            // Each row's frame and plate image come before its plate and count.
            Assert.Equal(new[] { "frame_image", "plate_image", "numbers_text", "count" }, _app.Ui(() => Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray()));
            // Report type 0 is set back so that later searches return plate rows again.
            _app.Ui(() => Find<ComboBox>(plate, "comboBoxTypeReport").SelectedIndex = 0);

            // With the events tab selected, Search searches events with the event filters.
            Assert.Equal(new[] { "A123BC77", "A123BC77", "M777MM50" }, Search(() => _form.tabs.SelectedTab = _form.eventsPage).OrderBy(p => p));
            // Choosing the third entry in comboAccepted leaves one event.
            Assert.Equal(new[] { "A123BC77" }, Search(() => Find<ComboBox>(_form.eventFilterPanel, "comboAccepted").SelectedIndex = 2));
        }

        [Fact]
        public void SeveralDatabasesAreSearchedAtOnceAndMissingImagesComeFromTheImageServer()
        {
            // The image server stand-in, which prints each request it answers.
            var info = new System.Diagnostics.ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImageServer.exe") + "\" 10005") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var server = System.Diagnostics.Process.Start(info))
            {
                var served = new List<string>();
                server.OutputDataReceived += (s, e) => { lock (served) served.Add(e.Data); };
                server.BeginOutputReadLine();
                // Asserts that Poll.Until yields a first printed line, which is taken as the sign
                // that the server is up.
                Assert.NotNull(Poll.Until(() => { lock (served) return served.FirstOrDefault(); }));
                // A second connection to the same database, whose images come from the server on
                // port 10005.
                var second = new ConnectionHolder("second", Psim, "127.0.0.1", 10005);
                // Attaching, registering by key and checking the connection make both connections
                // take part in the search.
                _app.Ui(() => { _panel.Attach(second); FilterDetailQuery.Handle[second.Key] = second; second.Checked = true; });
                try
                {
                    Search(() => _form.filterPanel.platePanelFilter.Plate = "E001EE78");
                    var rows = _app.Ui(() => ((DataTable)Grid.DataSource).Rows.Cast<DataRow>().ToArray());
                    // The same row comes back once per connection, each tagged with its source.
                    Assert.Equal(new[] { "local", "second" }, rows.Select(r => r["tags"].ToString()).OrderBy(t => t));
                    // The frame that the database lacks comes from the server into the Frame column.
                    Assert.False(rows[0].Table.Columns.Contains("frames.frame"));
                    // This image is only in the row from the second connection.
                    var image = (byte[])rows.Single(r => (string)r["tags"] == "second")["frames.preview_frame"];
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, image.Take(2));
                    lock (served) Assert.Contains("[images] GET /lprserver/GetImage/Frames/77777777-0000-0000-0000-000000000007", served);
                    Assert.IsAssignableFrom<System.Drawing.Image>(_app.Ui(() => Grid.Rows[0].Cells["frames.preview_frame"].FormattedValue));
                }
                finally
                {
                    // Unregisters the second connection so later tests search only the local one,
                    // then stops the server.
                    _app.Ui(() => { second.Checked = false; FilterDetailQuery.Handle[second.Key] = null; });
                    server.Kill();
                }
            }
        }

        [Fact]
        public void RowDetailsPrintAndTheFrameSignatureIsReadAndSaved()
        {
            var started = DateTime.Now;
            Search(() => _form.filterPanel.platePanelFilter.Plate = "A123BC77");
            // The detector picks one of the plate's two rows.
            SelectRow("A123BC77", "Gate 1");
            // The details request, with a handler that keeps the row it answers; then the dialog
            // that shows it, with Print.
            VehiclePlateSearch.DBEngine.ResultQueryData detail = null;
            var answered = new ManualResetEventSlim();
            var keep = new DRAREREX.Misc.ContainingEventHandler<VehiclePlateSearch.DBEngine.ResultQueryData>((s, e) => { detail = e.Data; answered.Set(); });
            // executeDetail is private and takes the handler that is given the detail result.
            _app.Ui(() => typeof(SearchPanelControl).GetMethod("executeDetail", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_panel, new object[] { keep }));
            Assert.True(answered.Wait(30000));
            var row = detail.Result.Rows.Cast<DataRow>().Single();
            Assert.Equal("seen twice", row["comments.comment"]);
            Assert.True(WaitLogged("REQUEST_DETAIL", started) > 0);
            // BeginInvoke, since detailAction may block on the dialog it shows. If no dialog
            // appears, EndInvoke rethrows whatever detailAction threw.
            var shown = _form.BeginInvoke(new Action(() => typeof(SearchPanelControl).GetMethod("detailAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_panel, new object[] { row })));
            var details = WaitForm<EventViewForm>();
            if (details == null)
                _form.EndInvoke(shown);
            Assert.NotNull(details);
            _app.Ui(() => { Find<Button>(details, "button1").PerformClick(); details.Close(); });

            // The viewer compiles its view of the signature against the running program, which
            // here is the test runner: the same sources are compiled against VehiclePlateSearch.
            var sign = new ImgSignMessage(row).ImgSign;
            Assert.Equal(38565, sign.fcode);
            Assert.Equal(new[] { 10, 20, 110, 50 }, new[] { sign.left, sign.top, sign.right, sign.bottom }.Select(v => (int)v));
            // genSources is private and static and returns the source texts that are compiled in
            // memory.
            var sources = (string[])typeof(ArenaStructWrapperCreator).GetMethod("genSources", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            var options = new System.CodeDom.Compiler.CompilerParameters { GenerateInMemory = true };
            options.ReferencedAssemblies.Add(typeof(Form1).Assembly.Location);
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, sources);
            Assert.Empty(compiled.Errors);
            // The view is built around the signature and read through dynamic, because its type
            // exists only in the compiled assembly.
            dynamic view = Activator.CreateInstance(compiled.CompiledAssembly.GetType("UrmSettings.ArenaStruct.ArenaFrameSignView"), sign);
            Assert.Equal("A123BC77", (string)view.plate);
            Assert.Equal(95, (int)view.validity);

            // Save in the viewer writes the frame's bytes where its dialog says.
            string saved = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".jpg");
            var viewer = _app.Ui(() => new ImageViewForm());
            _app.Ui(() =>
            {
                // A viewer made without a row gets its signature through the private field.
                typeof(ImageViewForm).GetField("_signMessage", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(viewer, new ImgSignMessage(row));
                // The file name is set before Save, so the save dialog opens with it.
                Field<SaveFileDialog>(viewer, "saveFileDialog").FileName = saved;
            });
            // The dialog's own loop runs a timer made on the UI thread, which presses its Save.
            bool pressed = false;
            // BeginInvoke, since btnSave_Click shows a modal dialog and does not return until it
            // closes.
            _form.BeginInvoke(new Action(() =>
            {
                var press = new System.Windows.Forms.Timer { Interval = 500 };
                // Runs every 500 ms inside the dialog's loop until a "Save As" form exists, then
                // stops itself and clicks Save.
                press.Tick += (s, e) =>
                {
                    var dialog = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Text == "Save As");
                    if (dialog == null)
                        return;
                    press.Stop();
                    pressed = true;
                    dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                };
                press.Start();
                typeof(ImageViewForm).GetMethod("btnSave_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(viewer, new object[] { null, EventArgs.Empty });
                // Reached only after btnSave_Click has returned.
                press.Dispose();
            }));
            // Waits up to about 30 s for the file. The extra 200 ms gives the write time to finish
            // before the bytes are compared.
            for (int i = 0; i < 300 && !File.Exists(saved); i++, Thread.Sleep(100)) { }
            Thread.Sleep(200);
            Assert.True(pressed);
            // The saved bytes must equal the detail row's frame.
            Assert.Equal((byte[])row["frames.frame"], File.ReadAllBytes(saved));
            _app.Ui(() => viewer.Dispose());
        }

        [Fact]
        public void VideoForARowOpensTheCameraOfItsDetector()
        {
            Search(() => _form.filterPanel.platePanelFilter.Plate = "B456OP99");
            SelectRow("B456OP99");
            // Sent as Ctrl+M to the grid.
            Key(Keys.M);
            var monitor = WaitForm<CamMonitorForm>();
            Assert.NotNull(monitor);
            var camera = _app.Ui(() => monitor.Controls.OfType<CamMonitorNativeLibrary.AxCamMonitor>().Single());
            Assert.Equal("1", camera.CameraId);
            Assert.Equal("127.0.0.1", camera.CameraIp);
            _app.Ui(() => monitor.Close());
        }

        [Fact]
        public void SearchAgainTakesTheRowsPlate()
        {
            Search(() => _form.filterPanel.platePanelFilter.Plate = "M777MM50");
            SelectRow("M777MM50");
            // The plate box is cleared, so the plate found afterwards must come from the selected
            // row.
            _app.Ui(() => _form.filterPanel.platePanelFilter.Plate = "");
            // Calls the private menu handler with a null sender.
            Await(() => typeof(SearchPanelControl).GetMethod("SearchToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_panel, new object[] { null, EventArgs.Empty }));
            Assert.Equal(new[] { "M777MM50" }, Plates());
            Assert.Equal("M777MM50", _app.Ui(() => _form.filterPanel.platePanelFilter.Plate));
        }

        [Fact]
        public void PrintHandsTheResultsToTheReportViewer()
        {
            var started = DateTime.Now;
            string folder = Path.Combine(Path.GetTempPath(), "ReportViewer");
            Search(() => _form.filterPanel.platePanelFilter.Plate = "K777KK77");
            var pager = Field<DRAREREX.Misc.PagingControl.PagingCtrl>(_panel, "pagingCtrl1");
            // A count above MAX_PRINT_RECORDS makes PrintPage ask first. BeginInvoke is used
            // because that question is modal.
            _app.Ui(() => pager.ItemsCount = SearchPanelControl.MAX_PRINT_RECORDS + 1);
            _form.BeginInvoke(new Action(() => _panel.PrintPage("K777KK77")));
            Form question = null;
            for (int i = 0; i < 100 && question == null; i++, Thread.Sleep(100))
                question = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Print");
            Assert.NotNull(question);
            _app.Ui(() => question.Close());
            // Closing the question without answering it must leave nothing logged within the
            // second.
            Thread.Sleep(1000);
            Assert.Equal(0, Logged("PRINT_PLATES", started));
            // A count of 1 needs no question, so PrintPage runs to the end on the UI thread.
            _app.Ui(() => pager.ItemsCount = 1);
            _app.Ui(() => _panel.PrintPage("K777KK77"));
            Assert.True(WaitLogged("PRINT_PLATES", started) > 0);
            string[] reports = null;
            // Looks in the temp ReportViewer folder for files written since the start that contain
            // the plate, polling up to about 10 s.
            for (int i = 0; i < 100 && (reports == null || reports.Length == 0); i++, Thread.Sleep(100))
                reports = Directory.Exists(folder)
                    ? Directory.GetFiles(folder).Where(f => File.GetLastWriteTime(f) >= started.AddSeconds(-1)).Select(File.ReadAllText).Where(t => t.Contains("K777KK77")).ToArray()
                    : null;
            Assert.NotEmpty(reports);
        }

        [Fact]
        public void DateRangeIsSavedAndRestored()
        {
            // A local time with no kind, matching what the picker holds.
            var from = new DateTime(2026, 5, 4, 3, 2, 1);
            _app.Ui(() =>
            {
                var dates = _form.filterPanel.datePanelFilter;
                dates.DateTimeMin = from;
                dates.useMinimum = true;
                // In this test, CreateFilter is the step expected to save the range.
                dates.CreateFilter(new FilterCreator());
            });
            // A restart: the settings as the program starts with them, and a new window, whose
            // pickers' bindings do not undo the saved range.
            var restored = _app.Ui(() =>
            {
                // Swaps in fresh settings and reloads the stored properties, as at start, then
                // puts the running settings back after reading.
                var settings = Form1._settings;
                Form1._settings = new VehicleTracerCommon.PlateSearchSettings();
                VehiclePlateSearch.Properties.Settings.Default.Reload();
                // The new window is shown so that its pickers bind, and the values are read before
                // it closes.
                using (var form = new Form1())
                {
                    form.Show();
                    var d = form.filterPanel.datePanelFilter;
                    var shown = Tuple.Create(d.DateTimeMin, d.useMinimum);
                    form.Close();
                    Form1._settings = settings;
                    return shown;
                }
            });
            Assert.Equal(from, restored.Item1);
            Assert.True(restored.Item2);
        }

        [Fact]
        public void CsvAndPhotoVideoExportWriteWhatTheyRead()
        {
            // The plate holds a quote, so the CSV round trip must keep quoting intact.
            var rows = new[] { new Lprdb.DbRow { plate = "A\"1", create_date = new DateTime(2026, 1, 2), finish_date = new DateTime(2026, 3, 4), is_active = true, comment = "x", user_name = "u", rights = "r" } };
            string csv = Path.GetTempFileName();
            File.WriteAllText(csv, TableTools.SaveCsv(rows).ToString());
            var read = TableTools.LoadFromCsv(csv).Single();
            Assert.Equal("A\"1", read.plate);
            Assert.Equal(new DateTime(2026, 3, 4), read.finish_date);

            // The export reads fields that the search shows none of: the row with all of them.
            var table = new DataTable();
            // The full row, with the fields that the export reads.
            using (var adapter = new SqlDataAdapter("SELECT * FROM dbo.plate_search WHERE [numbers.text] = 'A123BC77' AND [detectors.name] = 'Gate 1'", Psim))
                adapter.Fill(table);
            var row = table.Rows[0];
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var message = new FotoVideoMessage(row);
            // Packs the row's frame and one extra frame into the folder.
            message.Pack(folder, new List<FotoVideoMessageData> { new FotoVideoMessageData { Frame = new byte[] { 1, 2 }, Tag = "extra" } });
            string jpg = Directory.GetFiles(folder, "*.jpg").Single();
            // The file name carries the detector name without its space.
            Assert.StartsWith("1_Gate1_", Path.GetFileName(jpg));
            Assert.Contains("A123BC77", new string(message.Sign.Plate));
            // Top is the 20 also read from the signature in the detail test.
            Assert.Equal("20", new string(message.Sign.Top));
            byte[] data = File.ReadAllBytes(jpg);
            // The text is matched in the file's bytes read as ASCII.
            Assert.Contains("PHOTO001.ZPR", System.Text.Encoding.ASCII.GetString(data));
        }
    }
}
