/*
 * A borderless window that connects to a core service, receives action messages and passes them to
 * a statistic panel and an incident panel, only one of which is shown at a time in the form's
 * layout. Each incoming message is queued through CSU.BeginInvoke and dispatched by its action
 * name. SETUP stores the shared setup parameters, positions the window as a share of a chosen
 * monitor and schedules the periodic clearing of statistics. Filters are read from a JSON file on
 * load and written back on closing. The connector handlers are detached on disconnect and again on
 * closing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.IIDK;
using DRAREREX.Misc;
using DRAREREX.LocalizationForm;
using System.Collections.Generic;
using tv_module.CustomControls;
using System.Drawing.Drawing2D;
using tv_module.Win32Api;
using Newtonsoft.Json;

namespace tv_module
{
    public partial class MainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Static so other classes reach the same filters and setup parameters; MainForm_Load
        /// replaces this filters object with the one read from file, so a reference taken earlier
        /// keeps the old object.
        /// </summary>
        public static StatisticFilters _statisticFilters = new StatisticFilters();
        /// <summary>
        /// Filled from SETUP messages and read elsewhere, such as TsEvents and Printer, for
        /// detector names and display options.
        /// </summary>
        public static SetupParams _SetupParams = new SetupParams();
        readonly IntellectConnector _intellectConnector = new IntellectConnector();
        /// <summary>
        /// Chooses both the panel placed in the layout and the button shown as pressed.
        /// </summary>
        enum UserPanels {
                    StatisticPanel,
                    IncidentPanel
            }
        private StatisticPanel _statisticPanel = new StatisticPanel();
        private IncidentPanel _incidentPanel = new IncidentPanel();
        
        public MainForm()
        {
            InitializeComponent();

            UILocalizer.Get().Localize(this);
            this.BackColor = Colors.CtrlForm;

            // Both panels are placed here in turn. The statistic panel goes last, so it is the one
            // shown and its button ends up pressed.
            SetPanel(UserPanels.IncidentPanel);
            SetPanel(UserPanels.StatisticPanel);
            // The statistic panel sends its reacts through this form's connector by way of this
            // delegate.
            _statisticPanel.SendReact = new StatisticPanel.OnSendReact(SendReact);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The filter is registered before connecting, so PreFilterMessage is active before any
            // message arrives.
            Application.AddMessageFilter(this);
            var idSlave = GetIdOfSlave();
            
            _intellectConnector.OnConnected += intellectConnector_OnConnected;
            _intellectConnector.OnMessage += intellectConnector_OnMessage;
            _intellectConnector.OnDisconnected += intellectConnector_OnDisconnected;

            // Handlers are attached before Connect so no early event is missed; the slave id is
            // empty when no command-line argument was given.
            _intellectConnector.Connect(IntellectConstants.CoreIpAddress, CoreObjectPort, idSlave);
            _statisticFilters = ConfigManager.LoadFromConfig<StatisticFilters>("Filters.json");
        }

        /// <summary>
        /// Only detaches the three handlers; it runs after a disconnect and again on closing, and
        /// removing a handler that is already gone has no effect.
        /// </summary>
        protected virtual void Release()
        {
            _intellectConnector.OnConnected -= intellectConnector_OnConnected;
            _intellectConnector.OnMessage -= intellectConnector_OnMessage;
            _intellectConnector.OnDisconnected -= intellectConnector_OnDisconnected;
        }

        void intellectConnector_OnConnected(object sender, EventArgs e)
        {

        }

        void intellectConnector_OnDisconnected(object sender, EventArgs e)
        {            
            // Queued to the form and then to CSU, so Release runs after this handler has returned
            // rather than inside the connector's event call.
            BeginInvoke(new MethodInvoker(() => { CSU.BeginInvoke(Release); return; }));
        }

        void intellectConnector_OnMessage(object sender, DrarerexMessageEventArgs args)
        {
            // Wraps the raw message and queues it for DoProcessMessageMain instead of handling it
            // on the connector's call.
            Msg msg = new Msg(args.Message);
            DoProcessMessage(msg);
        }

        private void DoProcessMessage(Msg msg)
        {
            CSU.BeginInvoke<Msg>(DoProcessMessageMain, msg);
        }

        /// <summary>
        /// Null reacts are dropped without reaching the connector.
        /// </summary>
        protected void SendReact(React msg)
        {
            if(msg != null)
            {
                _intellectConnector.SendReact(msg);
            }
        }

        private void Clean(){
            _statisticPanel.CleanStatisticOnlineTab();
            _incidentPanel.CleanTab();
        }

        /// <summary>
        /// Compares action names exactly and case-sensitively; any other action is only logged.
        /// ADD_EVENT feeds both panels, while compressed events, protocols and types go to the
        /// statistic panel alone.
        /// </summary>
        private void DoProcessMessageMain(Msg msg)
        {
            Program.Logger.Debug(msg.ToString());

            if (msg.Action == "SETUP")
            {
                // Stored first because setup_Timer reads the clean period from the shared
                // parameters.
                _SetupParams.SetMsg(msg);
                setup_Timer();
                SetWindowPos(msg);
                Invalidate();
                _incidentPanel.InitTab();
            }
            else if (msg.Action == "ACTIVATE")
            {
                Visible = true;
            }
            else if (msg.Action == "DEACTIVATE")
            {
                Visible = false;
            }
            else if (msg.Action == "DELETE")
            {
                // Unlike DEACTIVATE, which only hides the window, DELETE also clears both panels.
                Visible = false;
                Clean();
            }
            else if (msg.Action == "ADD_EVENT")
            {
                _statisticPanel.AddEvent(msg);
                _incidentPanel.AddEvent(msg);
            }
            else if(msg.Action == "ADD_COMPRESS_EVENTS")
            {
                _statisticPanel.AddCompressEvents(msg);
            }
            else if (msg.Action == "ADD_COMPRESS_PROTOCOLS")
            {
                _statisticPanel.AddCompressProtocols(msg);
            }
            else if (msg.Action == "ADD_TYPES")
            {
                _statisticPanel.AddTypes(msg);
            }
        }        

        /// <summary>
        /// Returns midnight of the most recent startOfWeek on or before dt. With Monday as start, a
        /// Wednesday gives (7+2)%7=2 days back, and a Sunday gives (7-1)%7=6 days back; a Monday
        /// gives 0, so the result is that same day.
        /// </summary>
        private DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
            return dt.AddDays(-1 * diff).Date;
        }

        /// <summary>
        /// Next boundary at which statistics are cleared; the Tick handler compares the current
        /// time against it.
        /// </summary>
        private DateTime _cleanTime;

        /// <summary>
        /// Sets the next boundary to the coming midnight for "day", the Monday after the current
        /// week's Monday for "week", and the first day of next month for "month"; "never" leaves
        /// the timer untouched. For example, at 15:00 on a Wednesday with "week", the boundary is
        /// next Monday at 00:00, about 4.4 days or roughly 378,000,000 ms ahead.
        /// </summary>
        private void setup_Timer()
        {
            if (_SetupParams.CleanStatistic != "never")
            {
                DateTime dt = DateTime.Now;
                DateTime limitDt = new DateTime();
                if (_SetupParams.CleanStatistic == "day")
                {
                    limitDt = new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0, 0);
                    limitDt = limitDt.AddDays(1);
                }

                else if (_SetupParams.CleanStatistic == "week")
                {
                    limitDt = StartOfWeek(DateTime.Now, DayOfWeek.Monday);
                    limitDt = limitDt.AddDays(7);
                }

                else if (_SetupParams.CleanStatistic == "month")
                {
                    limitDt = new DateTime(dt.Year, dt.Month, 1, 0, 0, 0, 0);
                    limitDt = limitDt.AddMonths(1);
                }

                _cleanTime = limitDt;
                double tickTime = (limitDt - dt).TotalMilliseconds;
                // A timer waits at most int.MaxValue ms (24.8 days), so a later clean is waited for
                // in steps.
                TimerCleanStatistic.Interval = Convert.ToInt32(Math.Min(tickTime, int.MaxValue));
                // Removing the handler before adding it keeps exactly one Tick handler, however
                // many SETUP messages arrive.
                TimerCleanStatistic.Tick -= new EventHandler(TimerCleanStatistic_Tick);
                TimerCleanStatistic.Tick += new EventHandler(TimerCleanStatistic_Tick);
                TimerCleanStatistic.Start();
            } 
        }

        private void TimerCleanStatistic_Tick(object sender, EventArgs e)
        {
            // The timer is stopped, then rescheduled from the current time, so each clean lands on
            // the next boundary; a tick before it (a step of a long wait) only reschedules.
            TimerCleanStatistic.Stop();
            if (DateTime.Now >= _cleanTime)
                _statisticPanel.CleanStatisticOnlineTab();
            setup_Timer();
        }

        /// <summary>
        /// Places and sizes the window as percentages of a monitor. For example, on a 1920x1080
        /// monitor whose working area starts at (0,0), x=50, y=0, w=50 and h=100 give location
        /// (960,0) and size 960x1080; multiplying before dividing by 100 keeps precision, and the
        /// result truncates.
        /// </summary>
        private void SetWindowPos(Msg msg)
        {
            var x = msg.GetParamAsInt32("x"); // in percent
            var y = msg.GetParamAsInt32("y");
            var w = msg.GetParamAsInt32("w");
            var h = msg.GetParamAsInt32("h");
            var monitor = msg.GetParamAsInt32("monitor");
            var monitorRect = new Rectangle(x, y, w, h);

            var screens = Screen.AllScreens;
            var screensList = new List<Screen>(screens);
            // Sorting by left edge and then top edge makes the monitor index count screens left to
            // right, independent of system order.
            screensList = screensList.OrderBy(x2 => x2.Bounds.Left).ThenBy(x2 => x2.Bounds.Top).ToList();

            Size monitorSize;
            Rectangle workingArea;
            // An index at or beyond the screen count falls back to the primary monitor size and
            // the system working area.
            if (screens.Length == 0 || monitor >= screens.Length)
            {
                monitorSize = SystemInformation.PrimaryMonitorSize;
                workingArea = SystemInformation.WorkingArea;
            }
            else
            {
                monitorSize = screensList[monitor].Bounds.Size;
                workingArea = screensList[monitor].WorkingArea;
            }

            // позиция окна
            var boundRectsPos = new Point(workingArea.Left + monitorSize.Width * monitorRect.Left / 100, workingArea.Top + monitorSize.Height * monitorRect.Top / 100);

            // размер окна
            var boundRectsize = new Size(monitorSize.Width * monitorRect.Width / 100, monitorSize.Height * monitorRect.Height / 100);

            Location = boundRectsPos;
            Size = boundRectsize;
        }

        /// <summary>
        /// Fixed port passed to Connect together with the core address and the slave id.
        /// </summary>
        protected int CoreObjectPort
        {
            get 
            {
                return 2152; 
            }
        }

        /// <summary>
        /// When message number 3024 arrives, the filter removes itself, closes the form and returns
        /// true, so that message is not dispatched further; every other message passes through.
        /// </summary>
        public virtual bool PreFilterMessage(ref Message m)
        {
            if ( m.Msg == 3024)
            {
                Application.RemoveMessageFilter(this);
                Close();
                return true;
            }
            return false;
        }


        /// <summary>
        /// GetCommandLineArgs puts the program path at index 0, so args[1] is the first real
        /// argument; Program also uses the result to name its log file.
        /// </summary>
        public static string GetIdOfSlave()
        {
            // parse args
            string[] args = Environment.GetCommandLineArgs();
            string idSlave = String.Empty;
            if (args.Length > 1)
                idSlave = args[1];
            return idSlave;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Filters are written before Release so the current session's choices persist.
            ConfigManager.SaveToConfig<StatisticFilters>("Filters.json", _statisticFilters);
            Release();

        }

        /// <summary>
        /// Does nothing unless setup allows moving; otherwise it releases the mouse capture and
        /// passes the fixed command values to the default window procedure for this window.
        /// </summary>
        private void MoveForm(object sender, MouseEventArgs e)
        {
            if (_SetupParams.AllowedMove)
            {
                UnsafeNativeMethods.ReleaseCapture();
                UnsafeNativeMethods.DefWindowProc(this.Handle, 274, 0xF012, IntPtr.Zero);
            }  
        }

        /// <summary>
        /// Builds one closed path from four arcs of diameter 2*radius, one per corner, going
        /// clockwise from the top-left corner at 180, 270, 0 and 90 degrees. For 200x100 with
        /// radius 7, the 14x14 arc boxes sit at (0,0), (186,0), (186,86) and (0,86).
        /// </summary>
        private GraphicsPath CreateRoundRectPath(int x, int y, int width, int height, int radius)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.AddArc(x, y, radius * 2, radius * 2, 180, 90);
            gp.AddArc(x + width - (radius * 2), y, radius * 2, radius * 2, 270, 90);
            gp.AddArc(x + width - (radius * 2), y + height - (radius * 2),radius * 2, radius * 2, 0, 90);
            gp.AddArc(x, y + height - (radius * 2),radius * 2, radius * 2, 90, 90);
            gp.CloseFigure();
            return gp;
        }

        private void MainForm_Paint(object sender, PaintEventArgs e)
        {
            // Recomputed on each paint so that the clipped rounded outline follows the current
            // window size.
            this.Region = new Region(CreateRoundRectPath(0, 0, Width, Height, 7));           
        }

        private void StaisticBtn_Click(object sender, EventArgs e)
        {
            SetPanel(UserPanels.StatisticPanel);
        }

        private void IncidentsBtn_Click(object sender, EventArgs e)
        {
            SetPanel(UserPanels.IncidentPanel);
        }

        /// <summary>
        /// Row 2 of the form's layout holds the active panel. Whatever sits there is removed before
        /// the chosen panel is added, so only one panel is shown. Both panels live in fields, so
        /// switching between them keeps their contents.
        /// </summary>
        private void SetPanel(UserPanels panelE)
        {
            UserControl panel = new UserControl();

            switch (panelE)
            {
                case UserPanels.StatisticPanel:
                    panel = _statisticPanel;
                    break;

                case UserPanels.IncidentPanel:
                    panel = _incidentPanel;
                    break;

                default:
                    panel = _statisticPanel;
                    break;
            }

            if (panel != null)
            {
                tableLayoutPanelForm.Controls.Remove(tableLayoutPanelForm.GetControlFromPosition(0, 2));
                tableLayoutPanelForm.Controls.Add(panel, 0, 2);
                panel.Dock = DockStyle.Fill;
            }

            // The button state is set on every call, including the two calls made in the
            // constructor.
            SetBtnPressed(panelE);
        }

        private void SetBtnPressed(UserPanels panelE)
        {
            switch (panelE)
            {
                case UserPanels.StatisticPanel:
                    StaisticBtn.IsPressed = true;
                    IncidentsBtn.IsPressed = false;
                    break;

                case UserPanels.IncidentPanel:
                    IncidentsBtn.IsPressed = true;
                    StaisticBtn.IsPressed = false;
                    break;

                // Unreachable with the two enum values; it mirrors the statistic case.
                default:
                    StaisticBtn.IsPressed = true;
                    IncidentsBtn.IsPressed = false;
                    break;
            }
        }
        

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        { 
            // Runs after FormClosing has saved the filters and released the handlers.
            if (_intellectConnector != null)
                _intellectConnector.Disconnect();
        }
    }
}
