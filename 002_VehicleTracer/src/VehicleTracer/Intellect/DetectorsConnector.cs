/*
 * Keeps one network connection per configured detector, turns what the detectors send into tracer
 * messages and error reports for the client, and checks that they stay alive. Setup tears down any
 * previous connections and opens new ones. Each connector is mapped to its detector in a locked
 * dictionary, and every event handler goes through process to find that detector, ignoring
 * connectors no longer in the map. STATUS messages feed the heartbeat receiver, whose missed and
 * restored events become disconnect and reconnect reports, while a timer sends a keep-alive ping
 * to every mapped detector every ten seconds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.IIDK;
using DRAREREX.Misc;
using VehicleTracer.GUI;
using VehicleTracerCommon;
using VehicleTracerCommon.Entities;
using VehicleTracerCommon.Interfaces;

namespace VehicleTracer.Intellect
{
    internal class DetectorsConnector:IDetectorsConnector
    {
        #region Data

        private const int DETECTOR_PORT = 986;
        private const int HEART_BEAT_SECONDS = 10;
        private TracerClient _client;
        private const int PING_KEEPALIVE_SECONDS = 10;
        private Timer _pingTimer;
        private bool _pingInProgress;
        /// <summary>
        /// Written by reconnect and clear and read from connector events and the timer thread, so
        /// every access takes lock(_connectors).
        /// </summary>
        private readonly Dictionary<DRAREREX.IIDK.IIntellectConnector, IDetector> _connectors = new Dictionary<DRAREREX.IIDK.IIntellectConnector, IDetector>();
        /// <summary>
        /// Keyed by the same connector objects as _connectors, so a heartbeat event can be traced
        /// back to its detector through process.
        /// </summary>
        private readonly IHeartBeatReceiver<DRAREREX.IIDK.IIntellectConnector> _beat = new HeartBeatReceiver<DRAREREX.IIDK.IIntellectConnector>(new TimeSpan(0, 0, HEART_BEAT_SECONDS));
        private readonly TimeSpan _pingPeriod = new TimeSpan(0, 0, PING_KEEPALIVE_SECONDS);
        private readonly object _pingInProgressLocker = new object();
        #endregion

        #region Construction
        public DetectorsConnector(TracerClient client)
        {
            if (client == null)throw new ArgumentNullException();
            _client = client;
            // The heartbeat handlers are attached once here for the object's life, unlike the
            // connector handlers, which reconnect and clear attach and detach.
            _beat.OnBeatMissed += onBeatMissed;
            _beat.OnBeatRestored += onBeatRestored;
        }

        #endregion

        #region Methods
        public void Setup(TracerClientSettings settings)
        {
            reconnect(settings);
        }
        public void Dispose()
        {
            clear();
            _beat.Dispose();
        }

        private void reconnect(TracerClientSettings settings)
        {
            clear();
            // The timer can start before any connector is added because each tick works on a
            // snapshot of whatever the map holds at that moment.
            _pingTimer = new Timer(onPingTimer, null, _pingPeriod, _pingPeriod);
            foreach(var id in settings.DetectorIds)
            {
                var detector = settings.GetDetector(id);
                // Ids the settings cannot resolve to a detector are skipped, so no connector
                // exists for them.
                if(detector == null)continue;
                var c = new IntellectConnector();
                c.OnConnected += onConnected;
                c.OnDisconnected += onDisconnected;
                c.OnMessage += onMessage;
                // The connector is entered in the map before connecting, so process can already
                // find its detector when OnConnected fires.
                lock(_connectors)
                {
                    _connectors[c] = detector;
                }
                // The connector is marked disconnected in the heartbeat receiver until its
                // OnConnected handler calls Connect.
                _beat.Disconnect(c);
                c.AsyncConnectUnique(detector.Ip, DETECTOR_PORT);
            }
        }

        private void clear()
        {
            if(_pingTimer != null)
            {
                _pingTimer.Dispose();
                _pingTimer = null;
            }
            // Reset so the next timer tick is not skipped because of a flag left over from a tick
            // that was still running.
            PingInProgress = false;
            _beat.Clear();
            List<DRAREREX.IIDK.IIntellectConnector> list;
            // Keys are copied and the map is emptied under the lock, and Disconnect runs outside
            // it; events still arriving for these connectors then find no detector in process and
            // are dropped.
            lock(_connectors)
            {
                list = new List<DRAREREX.IIDK.IIntellectConnector>(_connectors.Keys);
                _connectors.Clear();
            }
            foreach(var c in list)
            {
                // Handlers are detached before Disconnect, so this object does not handle the
                // connector's own disconnect event.
                c.OnConnected -= onConnected;
                c.OnDisconnected -= onDisconnected;
                c.OnMessage -= onMessage;
                c.Disconnect();
            }
        }

        private void onConnected(object sender, EventArgs e)
        {
            var connector = sender as DRAREREX.IIDK.IIntellectConnector;
            process(connector, d=>processOnConnected(d,connector));
        }

        private void processOnConnected(IDetector detector,DRAREREX.IIDK.IIntellectConnector connector)
        {
            _beat.Connect(connector);

            var msg = new Msg("ULPR",detector.Id,"START_PLATE");
            // The start request is sent on a thread-pool thread through the delegate's
            // BeginInvoke, so the connect handler does not wait for the send to finish.
            new Action<DRAREREX.IIDK.IIntellectConnector,string>(Send).BeginInvoke(connector,msg.ToString(),null,null);
        }
        private static void Send(DRAREREX.IIDK.IIntellectConnector c,string msg)
        {
            c.Send(msg);
        }
        private void onDisconnected(object sender, EventArgs e)
        {
            _beat.Disconnect(sender as DRAREREX.IIDK.IIntellectConnector);
        }
        private void onMessage(object sender, DrarerexMessageEventArgs e)
        {
            // Only two actions are handled: a detected number becomes a tracer message for the
            // client, and a status goes to onStatus; any other action is ignored.
            var msg = new Msg(e.Message);
            if(msg.Action == "NUMBER_DETECTED")
            {
                var tracerMessage = TracerMessageFactory.CreateTracerMessage(msg, _client);
                _client.PutMessage(tracerMessage);
                return;
            }
            if(msg.Action == "STATUS")
            {
                onStatus(msg, sender as DRAREREX.IIDK.IIntellectConnector);
            }
                    
        }
        private void onStatus(Msg msg,DRAREREX.IIDK.IIntellectConnector connector)
        {
            process(connector, d=>processOnStatus(d,msg,connector));
        }
        private void processOnStatus(IDetector detector,Msg msg,DRAREREX.IIDK.IIntellectConnector connector)
        {
            // Every STATUS, with or without an error, counts as a heartbeat for this connector.
            _beat.Beat(connector);
            var error = TracerMessageFactory.CreateDetectorError(msg,detector);
            // A status with have_error set is reported with its code. Otherwise a non-empty
            // error_description alone is reported as code 0 with Normal status, and a status
            // carrying neither reports nothing.
            if(error != null)
            {
                _client.ReportError(error);
                return;
            }
            if(msg != null)
            {
                var description = MsgHelper.GetParam(msg,"error_description");
                if(!string.IsNullOrEmpty(description))
                {
                    _client.ReportError(new DetectorError(detector,description,0,ErrorStatus.Normal));
                }
            }
        }
        private void process(DRAREREX.IIDK.IIntellectConnector connector,Action<IDetector> action)
        {
            // A null connector (a sender that is not an IIntellectConnector) and connectors
            // removed from the map by clear are ignored; the action runs outside the lock.
            if(connector != null)
            {
                IDetector detector = null;
                lock(_connectors)
                {
                    _connectors.TryGetValue(connector,out detector);
                }
                if(detector != null)
                {
                    action.Invoke(detector);
                }
            }
        }

        private void onBeatMissed(object sender, ContainingEventArgs<DRAREREX.IIDK.IIntellectConnector> e)
        {
            // Missed and restored beats go through the same error channel, and the restore is
            // reported with Normal status.
            process(e.Data, d=>_client.ReportError(new DetectorError(d,Resource1.DetectorDisconnected,0)));
        }
        private void onBeatRestored(object sender, ContainingEventArgs<DRAREREX.IIDK.IIntellectConnector> e)
        {
            process(e.Data, d=>_client.ReportError(new DetectorError(d,Resource1.DetectorReconnected,0,ErrorStatus.Normal)));
        }

        /// <summary>
        /// Lock-guarded flag shared by timer callbacks, which can run on different threads, and by
        /// clear.
        /// </summary>
        protected bool PingInProgress
        {
            get
            {
                lock(_pingInProgressLocker)
                {
                    return _pingInProgress;
                }
            }
            set
            {
                lock(_pingInProgressLocker)
                {
                    _pingInProgress = value;
                }
            }
        }
        private void onPingTimer(object o)
        {
            // A tick that arrives while the previous one is still sending is skipped rather than
            // queued.
            if(PingInProgress)return;
            PingInProgress = true;

            List<KeyValuePair<DRAREREX.IIDK.IIntellectConnector, IDetector>> snapshot;
            lock(_connectors)
            {
                snapshot = new List<KeyValuePair<DRAREREX.IIDK.IIntellectConnector, IDetector>>(_connectors);
            }
            // Pings go out in parallel; an exception from one send is swallowed, so it neither
            // stops the other sends nor escapes the timer callback.
            Parallel.ForEach(snapshot, pair=>
            {
                try
                {
                    var msg = string.Format("{0}|{1}|{2}","ULPR",pair.Value.Id,"PING_KEEPALIVE");
                    pair.Key.Send(msg);
                }catch
                {
                }
            });

            PingInProgress = false;
        }
        #endregion

    }

}
