/*
 * Connects to a core through IntellectConnector, parses each incoming text message into a Msg and
 * dispatches on its Action. Depending on the action, it creates, sets up, removes or feeds
 * DRAREREXTrafficClient instances kept in _clients by source id. When a client raises
 * OnCompleteData, its event arguments pass through TrafficEventArgsConvertor, and the resulting
 * Msg, stamped with the client's id and type, is sent back to the core. Logger lines reach
 * WriteLine, go through CSU.BeginInvoke to Output and are buffered in outputText; a timer then
 * appends the buffer to the text box. FormClosing calls Release, which unhooks the event sources
 * and disposes _clients.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using TrafficProcessor.Intellect.TypeConvertor;
using TrafficProcessor.IntellectInterface;

using VehicleClassification.Categories;

using DRAREREX.Logger;
using DRAREREX.LocalizationForm;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.Misc;
using DRAREREX.Clients.Implementation;
using DRAREREX.Clients.Interface;
using DRAREREX.Serialization;
using DRAREREX.IIDK;

namespace TrafficProcessor {
    public partial class MainForm : Form, ILoggerEvents, IMessageFilter, IIntellectCoreSenderEvents {
        /// <summary>
        /// This is the Connect result for success; any other value makes MainForm_Load ask the user
        /// whether to carry on.
        /// </summary>
        private const int S_OK = 0;

        private string _coreIP;
        private IntellectConnector m_IntellectConnector = new IntellectConnector();
        private Log4NetRollingFile _logger;
        private TrafficEventArgsConvertor _drarerexEventArgsConvertor = new TrafficEventArgsConvertor();

        private DRAREREXClients _clients;
        private StringBuilder outputText = new StringBuilder();

        public static int CoreObjectPort {
            get { return 2181; }
        }

        public string CoreIP {
            get {
                if (string.IsNullOrEmpty(_coreIP))
                    _coreIP = DRAREREXRegInfo.GetValue("Core IP Address", "127.0.0.1");
                return _coreIP;
            }
        }

        public string DebugMode {
            get { return IntellectConstants.DebugModeValue; }
        }
        public bool IsDebug {
            // Any value other than the exact string "0" counts as debug, including an empty or
            // null one.
            get { return DebugMode != "0"; }
        }

        /// <summary>
        /// Each of these properties goes through StringMissedError, which uses the property's own
        /// name as the resource key.
        /// </summary>
        private string Log4NetExceptionString { get { return StringMissedError(); } }
        private string IntellectIsRunString { get { return StringMissedError(); } }
        private string IntellectIsRunCaptionString { get { return StringMissedError(); } }
        private string IntellectConnectString { get { return StringMissedError(); } }
        private string IntellectDisconnectString { get { return StringMissedError(); } }


        public MainForm() {
            InitializeComponent();

            UILocalizer.Get().Localize(this);

            Logger.Instance.Advise(this);
            if (IsDebug) {
                try {
                    _logger = new Log4NetRollingFile(Application.ExecutablePath);
                    // DebugSize is read in megabytes and multiplied by 1048576, so 5 gives 5242880
                    // bytes. A non-numeric value makes int.Parse throw into the catch below, which
                    // logs Log4NetExceptionString; _logger stays assigned but WriteInfo is
                    // skipped.
                    int maxFileSize = int.Parse(DRAREREXRegInfo.GetValue("DebugSize", "0"));
                    _logger.MaxFileSize = maxFileSize * 1048576; // Mb
                    _logger.WriteInfo();
                } catch (Exception) {
                    Logger.Instance.WriteLine(Log4NetExceptionString);
                }
            }

            _clients = new DRAREREXClients();

            // These handlers are removed in Release with newly built delegates. That removal works
            // because delegates compare equal when their target and method match.
            m_IntellectConnector.OnConnected += new EventHandler<EventArgs>(OnConnected);
            m_IntellectConnector.OnMessage += new EventHandler<DrarerexMessageEventArgs>(OnMessage);
            m_IntellectConnector.OnDisconnected += new EventHandler<EventArgs>(OnDisconnected);
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e) {
            Release();
        }

        #region ILoggerEvents Members

        public void WriteLine(string message) {
            CSU.BeginInvoke<string>(Output, message);
        }

        /// <summary>
        /// Every line goes to the file logger when one exists, but it is buffered for the on-screen
        /// box only in debug mode. Each buffered line is prefixed with the local time in sortable
        /// form, yyyy-MM-ddTHH:mm:ss.
        /// </summary>
        private void Output(string message) {
            if (_logger != null)
                _logger.Info(message);
            if (!IsDebug)
                return;
            outputText.Append("[" + DateTime.Now.ToString("s") + "] " + message + Environment.NewLine);
        }

        private void outputTextTimer_Tick(object sender, EventArgs e) {
            // Runs on each timer tick, every 1000 ms; when nothing is buffered, the box is left
            // untouched.
            if (outputText.Length == 0) return;
            textBox1.SuspendLayout();

            // Once the box holds more than 1500 lines, it is wiped before the new batch is added.
            // Because the check looks only at lines already shown, one large batch can push the
            // box past 1500 until the next tick.
            if(textBox1.Lines.Length > 1500){
                textBox1.Text = string.Empty; 
            }

            // The box auto-scrolls only if the caret was already at the end, so a reader who moved
            // the caret up keeps their place. Right after a wipe, both SelectionStart and
            // TextLength are 0, so the new text counts as at the end.
            bool last_line_shown = (textBox1.SelectionStart >= textBox1.TextLength);
            textBox1.Text += outputText.ToString();
            // Setting Length to 0 empties the buffer for the next batch of lines.
            outputText.Length = 0;
            if (last_line_shown) {
                textBox1.SelectionStart = textBox1.TextLength;
                textBox1.ScrollToCaret();
            }
            textBox1.ResumeLayout(false);
        }
        #endregion

        private FormWindowState m_beforeWndState;

        /// <summary>
        /// Acts only in debug mode. A visible form that is not minimized is hidden and minimized,
        /// with its prior state saved in m_beforeWndState; otherwise that saved state is restored
        /// and the form is shown and activated.
        /// </summary>
        private void ShowMainForm(object obj, EventArgs args) {
            if (!IsDebug) return;
            if (Visible && WindowState != FormWindowState.Minimized) {
                Hide();
                m_beforeWndState = WindowState;
                WindowState = FormWindowState.Minimized;
            } else {
                WindowState = m_beforeWndState;
                Show();
                Activate();
            }
        }

        private void CloseApp(object obj, EventArgs args) {
            Close();
        }

        private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e) {
            ShowMainForm(sender, e);
        }

        private void MainForm_Load(object sender, EventArgs e) {
            // The filter lets PreFilterMessage inspect every message the application thread
            // dispatches.
            Application.AddMessageFilter(this);
            // This gives ShowMainForm a normal state to restore if the form is shown before it was
            // ever hidden.
            m_beforeWndState = FormWindowState.Normal;
            int res = m_IntellectConnector.Connect(CoreIP, CoreObjectPort, String.Empty);
            // On a failed connect the user chooses: No closes the form, while Yes keeps the
            // application running and shows the form when IsDebug is set.
            if (res != S_OK) {
                if (MessageBox.Show(IntellectIsRunString, IntellectIsRunCaptionString, MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No) {
                    Close();
                    return;
                }
                ShowMainForm(sender, e);
            }
        }

        private void OnConnected(object sender, EventArgs e) {
            WriteLine(IntellectConnectString);
        }

        private void OnDisconnected(object sender, EventArgs e) {
            WriteLine(IntellectDisconnectString);
        }

        private void OnMessage(object sender, DrarerexMessageEventArgs args) {
            WriteLine(args.Message);

            Msg msg = new Msg(args.Message);

            // SETUP creates or reconfigures a client, DEACTIVATE and DELETE both remove one,
            // DETECTOR_EVENT feeds one and GET_QUEUE_COUNT queries one. Any other action only logs
            // UnknownEvent.
            switch (msg.Action) {
                case "SETUP":
                    UpdateServer(msg);
                    break;
                case "DEACTIVATE":
                case "DELETE":
                    DeleteServer(msg);
                    break;
                case "DETECTOR_EVENT":
                    ReceiveEvent(msg);
                    break;
                case "GET_QUEUE_COUNT":
                    GetQueueCount(msg);
                    break;
                default:
                    WriteLine(Properties.Resources.UnknownEvent);
                break;
            }
        }

        /// <summary>
        /// Releases the client before removing it from the collection; an unknown SourceId is
        /// ignored.
        /// </summary>
        private void DeleteServer(Msg msg) {
            if (_clients.ContainsClient(msg.SourceId)) {
                _clients.GetClient(msg.SourceId).Release();
                _clients.RemoveClient(msg.SourceId);
            }
        }

        /// <summary>
        /// The first SETUP for a SourceId creates the client, subscribes OnCompleteData and
        /// registers the client. Every SETUP, first or later, then applies the setup read from the
        /// message.
        /// </summary>
        public void UpdateServer(Msg msg) {
            if (!_clients.ContainsClient(msg.SourceId)) {
                DRAREREXTrafficClient c = new DRAREREXTrafficClient(msg.SourceType, msg.SourceId, msg.GetParam("name"));
                c.OnCompleteData += OnCompleteData;
                _clients.AddClient(msg.SourceId, c);
            }

            // A registered client of a type other than DRAREREXTrafficClient is skipped.
            DRAREREXTrafficClient client = _clients.GetClient(msg.SourceId) as DRAREREXTrafficClient;
            if (client != null) client.Setup(getSetupInfo(msg));
        }

        /// <summary>
        /// CAR_IS_IN and CAR_IS_OUT become vehicle records, INCIDENT_REV becomes an incident, and
        /// any other source_action is logged as UnknownEvent. Events for an unknown SourceId, or
        /// for a client of another type, are dropped without logging.
        /// </summary>
        public void ReceiveEvent(Msg msg) {
            if (_clients.ContainsClient(msg.SourceId)) {
                DRAREREXTrafficClient client = _clients.GetClient(msg.SourceId) as DRAREREXTrafficClient;
                if (client != null) {
                    string action = msg.GetParam("source_action");
                    if (action == "CAR_IS_OUT" || action == "CAR_IS_IN")
                        client.ReceiveVehicleData(getVehilceInfo(msg));
                    else if (action == "INCIDENT_REV")
                        client.ReceiveIncidentData(getIncidentInfo(msg));
                    else
                        WriteLine(Properties.Resources.UnknownEvent);
                }
            }
        }

        public void GetQueueCount(Msg msg) {
            if (_clients.ContainsClient(msg.SourceId)) {
                DRAREREXTrafficClient client = _clients.GetClient(msg.SourceId) as DRAREREXTrafficClient;
                if (client != null)
                    client.GetQueueCount();
            }
        }

        /// <summary>
        /// Out, PresenceTime and Length are filled only for CAR_IS_OUT, so for CAR_IS_IN they keep
        /// their defaults. CarSpeed is read as a double and rounded to the nearest int with ties to
        /// even, so 42.5 becomes 42.
        /// </summary>
        private VehicleData getVehilceInfo(Msg msg) {
            VehicleData vehicle = new VehicleData();
            vehicle.DetectorID = msg.GetParam("source_id");
            vehicle.ZoneID = msg.GetParam("AreaId");
            vehicle.Speed = Convert.ToInt32(msg.GetParamAsDouble("CarSpeed"));
            vehicle.VehicleCounter = msg.GetParamAsInt32("CarCounter");
            vehicle.TimeStamp = getTimeStamp(msg);
            if (msg.GetParam("source_action") == "CAR_IS_OUT") {
                vehicle.Out = true;
                vehicle.PresenceTime = TimeSpan.FromMilliseconds(msg.GetParamAsInt32("OccupTime"));
                vehicle.Length = msg.GetParamAsDouble("CarLength");
            }
            return vehicle;
        }

        private TrafficIncident getIncidentInfo(Msg msg) {
            // Every incident is built with IncidentCode.COUNTERFLOW_DRIVING; only its time and
            // lane come from the message.
            return new TrafficIncident() {
                TimeStamp = getTimeStamp(msg),
                Code = IncidentCode.COUNTERFLOW_DRIVING,
                LaneId = msg.GetParam("LaneId")
            };
        }

        /// <summary>
        /// time_stamp holds milliseconds since the Unix epoch. The epoch value has unspecified
        /// kind, so ToLocalTime treats it as UTC, and 1000 gives one second past midnight UTC
        /// shifted to local time. If the value cannot be converted, the exception is swallowed and
        /// the epoch itself is returned.
        /// </summary>
        private DateTime getTimeStamp(Msg msg) {
            DateTime baseTime = new DateTime(1970, 1, 1, 0, 0, 0);
            try {
                long msTimeStamp = Convert.ToInt64(msg.GetParam("time_stamp"));
                baseTime = baseTime.AddMilliseconds(msTimeStamp);
            } catch { }
            return baseTime.ToLocalTime();
        }

        /// <summary>
        /// Each switch flag arrives as an integer and becomes true for any non-zero value.
        /// </summary>
        private TrafficSetup getSetupInfo(Msg msg) {
            TrafficSetup setup = default(TrafficSetup);

            setup.data_sw = Convert.ToBoolean(msg.GetParamAsInt32("data_sw"));
            setup.incident_sw = Convert.ToBoolean(msg.GetParamAsInt32("incident_sw"));
            setup.detect_presence_sw = Convert.ToBoolean(msg.GetParamAsInt32("detect_presence_sw"));
            setup.queue_count_sw = Convert.ToBoolean(msg.GetParamAsInt32("queue_count_sw"));
            setup.time_to_peek = msg.GetParamAsInt32("time_to_peek");
            setup.traffic_free_speed = msg.GetParamAsInt32("traffic_free_speed");
            setup.detector_id = msg.GetParam("detector_id");
            setup.zone_id = msg.GetParam("detector_zone_id");
            setup.zone_name = msg.GetParam("detector_zone_name");
            setup.cam_geo_position = msg.GetParam("cam_geo_position");
            setup.lane_id = msg.GetParam("detector_region_id");
            setup.lane_name = msg.GetParam("detector_region_name");
            setup.first_zone_id = msg.GetParam("zone_in_id");
            setup.second_zone_id = msg.GetParam("zone_out_id");
            setup.second_zone_detectors_count = msg.GetParamAsInt32("detector_out_count");

            // The classification parameter is decoded from Base64 and then deserialized as XML.
            // When the result is null, Misc.DefaultClassification is used instead.
            string classification = msg.GetParam("classification");
            Classification data
                = new XmlStringSerializer<Classification>(StringEncoder.DecodeBase64(classification)).Deserialize();
            setup.classification = data == null ? Misc.DefaultClassification : data;

            return setup;
        }

        #region IRelease Members

        /// <summary>
        /// Called from FormClosing. It unhooks the connector events and the Logger subscription
        /// before disposing _clients, so no later callback writes to this form.
        /// </summary>
        public void Release() {
            m_IntellectConnector.OnConnected -= new EventHandler<EventArgs>(OnConnected);
            m_IntellectConnector.OnMessage -= new EventHandler<DrarerexMessageEventArgs>(OnMessage);
            m_IntellectConnector.OnDisconnected -= new EventHandler<EventArgs>(OnDisconnected);
            Logger.Instance.Unadvise(this);
            _clients.Dispose();
        }

        #endregion

        private void SendMsgToCore(Msg msg) {
            CSU.BeginInvoke<Msg>(this, SendMsgToCoreSafe, msg);
        }

        private void SendMsgToCoreSafe(Msg msg) {
            m_IntellectConnector.Send(msg.ToString());
        }

        #region Intercede WindowProc

        /// <summary>
        /// A system command whose code, once the low four bits are masked off, is the close command
        /// hides the form instead of closing it. The window's close button therefore only hides the
        /// form, keeping its prior state for ShowMainForm.
        /// </summary>
        protected override void WndProc(ref Message m) {
            if ((0x0112 == m.Msg) &&
                (((int)m.WParam & 0xFFF0) == 0xF060)) {
                m_beforeWndState = WindowState;
                Hide();
                return;
            }
            base.WndProc(ref m);
        }

        #endregion

        #region IMessageFilter Members

        public bool PreFilterMessage(ref Message m) {
            // Message 3024 closes the form; the filter removes itself first so it acts on that
            // message only once.
            if (m.Msg == 3024) {
                Application.RemoveMessageFilter(this);
                Close();
                return true;
            }

            return false;
        }

        #endregion

        private void clearToolStripMenuItem_Click(object sender, EventArgs e) {
            textBox1.Text = string.Empty;
        }

        private void OnAboutShow(object sender, EventArgs e) {
            About about = new About();
            about.ShowDialog(this);
        }

        /// <summary>
        /// The text that the resources hold under the calling property's name, or the StringMissed
        /// text when they hold none.
        /// </summary>
        private string StringMissedError([System.Runtime.CompilerServices.CallerMemberName] string name = null) {
            return Properties.Resources.ResourceManager.GetString(name, Properties.Resources.Culture) ?? Properties.Resources.StringMissed;
        }

        #region IIntellectCoreSenderEvents Members

        /// <summary>
        /// Events from senders that are not IITVClient, or that report IsEmpty, are dropped.
        /// Conversion or send failures, including an unregistered argument type, are caught and
        /// only logged, so they never propagate back into the client that raised the event.
        /// </summary>
        public void OnCompleteData(object sender, EventArgs args) {
            IITVClient client = sender as IITVClient;
            if (client == null || client.IsEmpty()) return;
            try {
                Msg msg = _drarerexEventArgsConvertor.ToMessage(args);
                // SourceId and SourceType come from the client after conversion, because the
                // converters see only the event arguments.
                msg.SourceId = client.Id;
                msg.SourceType = client.Type;
                SendMsgToCore(msg);
            } catch (Exception ex) {
                WriteLine(ex.Message);
            }
        }

        #endregion
    }
}
