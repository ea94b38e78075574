/*
 * Keeps the live set of traffic incidents keyed by event id and tells its owner when rows should
 * be added or removed. Add turns a start message into a stored incident, or removes the stored
 * incident named by an end message. Each new incident requests an archive frame through a
 * VideoConnector cached per video server IP. Frames return through SetBitmap, matched by event id,
 * while a one-second timer prunes flagged incidents past the configured age. GetCamIp must be set
 * for frames to be fetched, and UpadteListViewIncidents must be set for changes to be seen.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;



#endregion

namespace tv_module
{
    public class  DetectorIncidents
    {
        /// <summary>
        /// Called with add true after a new incident is stored, and with false just before one is
        /// removed.
        /// </summary>
        public delegate void OnUpadteListViewIncidents(Incident incident, bool add);
        public OnUpadteListViewIncidents UpadteListViewIncidents;
        public delegate string OnGetCamIp(string camId);
        public OnGetCamIp GetCamIp;

        private int _autoDelSinglePhase;
        private bool _autoDelTwoPhase;
        private Timer _timerСheckOneSinglePhaseIncidents = new Timer();

        public Dictionary<string, Incident> Incidents = new Dictionary<string, Incident>(); // key - eventId
        private Dictionary<string, VideoConnector> _videoConnectors = new Dictionary<string, VideoConnector>(); // key - videoserver ip

        /// <summary>
        /// The timer starts at once, before any callbacks are attached; as a Windows Forms timer,
        /// its Tick runs on the UI message loop.
        /// </summary>
        public DetectorIncidents(bool autoDelTwoPhase = true, int autoDelSinglePhase = 120)
        {
            _autoDelTwoPhase = autoDelTwoPhase;
            _autoDelSinglePhase = autoDelSinglePhase;

            // AutoDelSinglePhase
            _timerСheckOneSinglePhaseIncidents.Interval = 1000; // мс
            _timerСheckOneSinglePhaseIncidents.Tick += new System.EventHandler(timerСheckOneSinglePhaseIncidents_Tick);
            _timerСheckOneSinglePhaseIncidents.Start();
        }

        /// <summary>
        /// Detaches SetBitmap from each cached connector so they stop calling back into this
        /// instance.
        /// </summary>
        ~DetectorIncidents()
        {
            Incidents = null;

            foreach (KeyValuePair<string, VideoConnector> element in _videoConnectors)
            {
                element.Value.SetBitmap -= new VideoConnector.OnSetBitmap(SetBitmap);
            }
            _videoConnectors = null;

            _timerСheckOneSinglePhaseIncidents = null;
        }

        // Каллбед
        private void UpadteListViewIncidentsCall(Incident incident, bool add)
        {
            if (UpadteListViewIncidents != null)
            {
                UpadteListViewIncidents(incident, add);
            }
        }

        // Каллбед
        private string GetCamIpCall(string camId)
        {
            if (GetCamIp != null)
            {
                return GetCamIp(camId);
            }
            // With no handler, this empty result makes GetConnector return null, so no frame is
            // requested.
            return string.Empty;
        }

        public void Add(DRAREREX.Misc.Msg msg)
        {
            // Status 0 marks an event start; any other status is treated as its end.
            bool isStart = msg.GetParamAsInt32("status") == 0;
            string analyticId = msg.GetParam("analytic_id");

            if (analyticId != "VehicleTransitAnalytic")
            {
                if (isStart)
                {
                    Incident incident = new Incident();

                    incident.tsId = msg.GetParam("ts_id");
                    incident.CamId = msg.GetParam("cam_id");
                    // The timestamp is milliseconds since the Unix epoch, so Time is UTC; a
                    // non-numeric value makes long.Parse throw.
                    incident.Time = ToDateTimeFromEpoch(long.Parse(msg.GetParam("timestamp")));
                    incident.Lane = msg.GetParamAsInt32("lane");
                    incident.AnalyticId = analyticId;
                    incident.EventId = msg.GetParam("event_id");

                    // A repeated event_id is logged and ignored, which keeps the first incident
                    // and its row.
                    if (!Incidents.ContainsKey(incident.EventId))
                    {
                        Incidents.Add(incident.EventId, incident);

                        UpadteListViewIncidentsCall(incident, true);
                        GetFrame(incident);
                    }
                    else
                    {
                        Program.Logger.Error("Such event_id already exists!, msg:" + msg);
                    }
                }
                else if (_autoDelTwoPhase) // удалять двухфазные
                {
                    // The end message names its start by start_event_id; the row is removed before
                    // the entry so the handler still gets the incident.
                    string startIncidentId = msg.GetParam("start_event_id");

                    if (Incidents.ContainsKey(startIncidentId))
                    {
                        UpadteListViewIncidentsCall(Incidents[startIncidentId], false);
                        Incidents.Remove(startIncidentId);
                    }
                    else
                    {
                        Program.Logger.Error("Not found start_event_id, msg:" + msg);
                    }

                }
            }
        }

        /// <summary>
        /// The event id doubles as the request id that SetBitmap later matches.
        /// </summary>
        private void GetFrame(Incident incident)
        {
            VideoConnector videoConnector = GetConnector(incident.CamId);

            if (videoConnector != null)
            {
                videoConnector.GetArchFrame(incident.CamId, incident.Time, incident.EventId);
            }
        }

        /// <summary>
        /// Example: 1500 gives 1970-01-01 00:00:01.5 UTC.
        /// </summary>
        public static DateTime ToDateTimeFromEpoch(long intDate)
        {
            DateTime timeInUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime date = timeInUtc.AddMilliseconds(intDate);
            return date;
        }

        /// <summary>
        /// Returns null when no IP is known; a connector is created and subscribed only on the
        /// first request for its IP.
        /// </summary>
        private VideoConnector GetConnector(string camId)
        {
            string ip = GetCamIpCall(camId);

            if (!string.IsNullOrEmpty(ip))
            {
                if (!_videoConnectors.ContainsKey(ip))
                {
                    VideoConnector videoConnector = new VideoConnector(ip);
                    videoConnector.SetBitmap += new VideoConnector.OnSetBitmap(SetBitmap);
                    _videoConnectors.Add(ip, videoConnector);
                }
                return _videoConnectors[ip];
            }

            return null;
        }

        /// <summary>
        /// A frame arriving after its incident was removed finds no entry and is dropped.
        /// </summary>
        private void SetBitmap(Bitmap image, string requestId)
        {
            Incident incident;
            if (Incidents.TryGetValue(requestId, out incident))
            {
                incident.Image = image;
            }
        }

        public Incident GetIncident(string eventId)
        {
            if (Incidents.ContainsKey(eventId))   // Исключить двойное меню
            {
                return Incidents[eventId];
            }
            return null;
        }

        /// <summary>
        /// Raises no UpadteListViewIncidents call, so the caller must remove any list row itself.
        /// </summary>
        public void RemoveIncident(string eventId)
        {
            if (Incidents.ContainsKey(eventId))  // Исключить двойное меню
            {
                Incidents.Remove(eventId);
            }
        }

        private void timerСheckOneSinglePhaseIncidents_Tick(object sender, EventArgs e)
        {
            // Pruning runs only when the two-phase flag is true, and it touches only incidents
            // whose OneSinglePhase flag is set.
            if (_autoDelTwoPhase)
            {
                // ToArray snapshots the entries so that removing inside the loop does not break
                // the enumeration.
                foreach (KeyValuePair<string, Incident> item in Incidents.ToArray())
                {
                    if (item.Value.OneSinglePhase)
                    {
                        var now = DateTime.Now.ToUniversalTime();
                        var diff = now.Subtract(item.Value.Time);

                        // For example, with the default 120, an incident stamped 121 seconds ago
                        // is removed.
                        if (diff.TotalSeconds > _autoDelSinglePhase)
                        {
                            UpadteListViewIncidentsCall(Incidents[item.Key], false);
                            Incidents.Remove(item.Key);
                        }
                    }
                }
            }
        }
    }
}
