/*
 * Connects a client's vehicle and incident input to a ProcessingModule, and sends the module's
 * results both to the client's OnCompleteData event and to a TrafficDBModule. The constructor
 * wires the module's events to the handlers here, Setup starts processing and connects the
 * database, and Release stops both. Vehicles, incidents and queue-count requests are forwarded to
 * the module. Every result it raises is passed on to OnCompleteData, and period data and incidents
 * also go to the database module. Errors from both modules, including inner exceptions, go to
 * Trace and the log.
 */
using DRAREREX.Clients.Implementation;
using DRAREREX.Logger;
using TrafficProcessor.IntellectInterface;
using DRAREREX.Misc;

namespace TrafficProcessor
{
    internal class DRAREREXTrafficClient : DRAREREXClient,
                                      IReceiveTrafficEvents, IReceiveTrafficData, 
                                      IIntellectCoreSender
    {
		#region IReceiveTrafficEvents

		/// <summary>
		/// The module's lifecycle events are subscribed here, but these three handlers do nothing
		/// with them.
		/// </summary>
		public void OnStarted(object sender, System.EventArgs e)
		{
		}

		public void OnRestarted(object sender, System.EventArgs e)
		{
		}

		public void OnStopped(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Writes the whole InnerException chain to Trace, and each message to the log, by recursing
		/// once per level.
		/// </summary>
		public void OnError(object sender, ContainingEventArgs<System.Exception> e)
		{
            System.Diagnostics.Trace.WriteLine("TrafficProcessor error:");
		    // The sender is written only to Trace; the log receives just the messages.
		    if (sender != null)
		    {
                System.Diagnostics.Trace.WriteLine(string.Format("Sender: {0}", sender));
		    }
		    if (e.Data != null)
		    {
                if (e.Data.Message != null)
                {
                    System.Diagnostics.Trace.WriteLine(string.Format("Error: {0}", e.Data.Message));
                    Logger.Instance.WriteLine(string.Format("Error: {0}", e.Data.Message));
                }
                if (e.Data.InnerException != null)
                {
                    OnError(sender, new ContainingEventArgs<System.Exception>(e.Data.InnerException));
                }
            }
		}

		#endregion

        #region IReceiveTrafficData

        public void OnReceiveData(object sender, ContainingEventArgs<TrafficData> e)
        {
            // All four data handlers pass their args to the one OnCompleteData event through
            // CSU.Call, so subscribers must tell the kinds apart by the args' type.
            CSU.Call(this, OnCompleteData, e);
        }

        public void OnVehicle(object sender, ContainingEventArgs<VehicleData> e)
        {
            CSU.Call(this, OnCompleteData, e);
        }

        public void OnIncident(object sender, ContainingEventArgs<TrafficIncident> e)
        {
            CSU.Call(this, OnCompleteData, e);
        }

        public void OnReceiveQueueCount(object sender, ContainingEventArgs<int> e)
        {
            CSU.Call(this, OnCompleteData, e);
        }
	
        #endregion

        public event System.EventHandler OnCompleteData;

        #region поля

        private TrafficSetup m_TrafficSetup;
        private ProcessingModule m_DrarerexProcessingModule;
        private TrafficDBModule m_DBModule;
        #endregion

        #region методы

        public DRAREREXTrafficClient(string type, string id, string name)
            : base(type, id, name)
        {
            // The module takes this client's Id, which sendData stamps on every period result.
            m_DrarerexProcessingModule = new ProcessingModule(this.Id);
            m_DrarerexProcessingModule.OnStarted += OnStarted;
            m_DrarerexProcessingModule.OnStopped += OnStopped;
            m_DrarerexProcessingModule.OnRestarted += OnRestarted;
            m_DrarerexProcessingModule.OnError += OnError;
            m_DrarerexProcessingModule.OnVehicle += OnVehicle;
            m_DrarerexProcessingModule.OnIncident += OnIncident;
            m_DrarerexProcessingModule.OnSendData += OnReceiveData;
            m_DrarerexProcessingModule.OnSendQueueCount += OnReceiveQueueCount;

            m_DBModule = new TrafficDBModule();
            m_DBModule.OnError += OnError;

            // These are subscribed after the client's own handlers, so for each period result and
            // incident, OnCompleteData runs before the database module does.
            m_DrarerexProcessingModule.OnSendData += m_DBModule.OnReceiveData;
            m_DrarerexProcessingModule.OnIncident += m_DBModule.OnIncident;
        }

        public override void Release()
        {
            // Dropped before the base release so no further results reach old subscribers; the
            // processing and the database worker end with the client.
            OnCompleteData = null;
            m_DrarerexProcessingModule.Stop();
            m_DBModule.Disconnect();
            base.Release();
        }
        #endregion methods

		#region public

		public void Setup(TrafficSetup data)
		{
            m_TrafficSetup = data;

			// Processing settings
			m_DrarerexProcessingModule.Start(m_TrafficSetup);
            
            // Processing starts before the database connects; a second Setup while the module is
            // running places the new settings on its worker instead of starting again.
            DeviceLaneSettings dls = new DeviceLaneSettings();

            dls.DeviceID = this.Id;
            dls.LaneID = data.lane_id;
            dls.ZoneID = data.zone_id;
            dls.LaneName = data.lane_name;
            dls.ZoneDescription = data.zone_name;
            dls.CamGeoPosition = data.cam_geo_position;

            // Connect runs on every Setup call, and the device and lane are registered with
            // CountZones left at zero.
            m_DBModule.Connect();
            m_DBModule.SetupDeviceAndLane(dls);
		}
        
        public void ReceiveVehicleData(VehicleData data)
        {
            // The vehicle is placed on the module's worker through Place rather than processed
            // here.
            if(m_DrarerexProcessingModule!=null)
                m_DrarerexProcessingModule.SignalVehicleInOut(data);
        }


        public void ReceiveIncidentData(TrafficIncident data)
        {
            if (m_DrarerexProcessingModule != null)
                m_DrarerexProcessingModule.SignalIncident(data);
        }


        /// <summary>
        /// The reply arrives through OnReceiveQueueCount, or through OnError when queue counting is
        /// off.
        /// </summary>
        public void GetQueueCount()
        {
            if (m_DrarerexProcessingModule != null)
                m_DrarerexProcessingModule.SendQueueCount();
        }

		#endregion
    }
}
