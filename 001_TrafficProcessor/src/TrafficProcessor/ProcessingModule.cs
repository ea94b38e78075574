/*
 * Turns vehicle, incident and settings inputs, queued on a SeparateThreadModule, into events, and
 * on a timer into per-period traffic results. Each worker iteration takes the calculator lock and
 * lets a TypesController pass the input to processVehicle, processIncident or processNewSettings.
 * Every time_to_peek seconds the timer sends the data calculator's result and replaces that
 * calculator, so each period starts from zero. Start, SendQueueCount, the timer and each iteration
 * share one lock, so reads and resets do not interleave with accumulation.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Diagnostics;
using DRAREREX.Misc;
using DRAREREX.SeparateThread;
using VehicleClassification;

namespace TrafficProcessor
{
	class ProcessingModule : ISendTrafficSignal, ISendTrafficEvents
	{
		public ProcessingModule(string deviceID)
		{	
			_deviceID = deviceID;
			// processIteration handles each placed input; workCompleted turns the timer off and
			// handles a restart request when the worker ends.
			_worker.OnProcessIteration += processIteration;
			_worker.RunWorkerCompleted += workCompleted;
			// The timer is created with no tick due; setupTimer gives it a period later.
			_timer = new Timer( onTimer );
			// Each registration binds one input type to its handler, so a placed TrafficSetup
			// reaches processNewSettings.
			_controller.Register(new CEAProcessor<VehicleData>(processVehicle));
            _controller.Register(new CEAProcessor<TrafficIncident>(processIncident));
            _controller.Register(new CEAProcessor<TrafficSetup>(processNewSettings));
		}

        public void Start(TrafficSetup settings)
        {
            // While the worker runs, new settings are placed on it like any other input. Otherwise
            // the settings, a fresh calculator, the worker and the timer are all set up under the
            // lock.
            if (_worker.Working)
            {
                _worker.Place(settings);
            }
            else
            {
                lock (syncCalculators)
                {
                    _settings = settings;
                    resetCalculators();
                    _worker.Start();
                    setupTimer(settings.time_to_peek);
                    CSU.Call(this, OnStarted);      
                }
            }
        }

		public void Stop()
		{
            // Only the worker is stopped here; workCompleted turns off the timer and raises
            // OnStopped.
            _worker.Stop();
        }

        public void SignalVehicleInOut(VehicleData vehicle)
        {
            _worker.Place(vehicle);
        }

        public void SignalIncident(TrafficIncident incident)
        {
            _worker.Place(incident);
        }

        /// <summary>
        /// Sends the vehicle count of the current period through OnSendQueueCount; without
        /// queue_count_sw it reports NotInQueueCountModeException instead.
        /// </summary>
        public void SendQueueCount()
        {
            lock (syncCalculators)
            {
                // The counter belongs to the current data calculator, so it counts vehicles since
                // the last timer tick or since Start.
                if (_settings.queue_count_sw)
                    CSU.Call(this, OnSendQueueCount, _calculators[(int)TrafficCalculators.Data].VehicleCounter);
                else
                    error(new NotInQueueCountModeException());
            }
        }

        #region events

        public event EventHandler OnStarted;

        public event EventHandler OnRestarted;

        public event EventHandler OnStopped;

        public event ContainingEventHandler<Exception> OnError;

        public event ContainingEventHandler<TrafficData> OnSendData;

        public event ContainingEventHandler<VehicleData> OnVehicle;

        public event ContainingEventHandler<TrafficIncident> OnIncident;

        public event ContainingEventHandler<int> OnSendQueueCount;

        #endregion

        #region private        
        
        private void onTimer(object state)
        {
            if (_worker.Working)
            {
                lock (syncCalculators)
                {
                    TrafficData data;

                    if (_settings.data_sw)
                    {
                        data = _calculators[(int)TrafficCalculators.Data].CalculateData(_settings);
                        sendData(data);
                    }

                    // The calculator is replaced even when data_sw is off, so its counts and start
                    // time begin again at this tick.
                    resetDataCalculator();

                    //send queue signal
                    CSU.Call(this, OnRestarted); //перезапрос длины очереди
                }
            }
        }

        private void workCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // -1 becomes Timeout.Infinite in setupTimer, which stops period results.
            setupTimer(-1);
            CSU.Call(this, OnStopped);

            // A ModuleAlreadyRunningException as the completion error restarts the module with the
            // settings that processNewSettings stored before throwing; any other error is reported
            // through OnError.
            if (e.Error is ModuleAlreadyRunningException)
            {
                Start(_tempSettings);
            }
            else if (e.Error != null)
            {
                error(e.Error);
            }
        }

        private void setupTimer(int seconds)
        {
            // Example: 60 seconds gives 60000 ms for both the first tick and the period; zero or a
            // negative value disables the timer.
            int ms = (seconds > 0) ? (seconds * 1000) : Timeout.Infinite;
            _timer.Change(ms, ms);
        }

        private void resetCalculators()
        {
            resetDataCalculator();
        }

        private void resetDataCalculator()
        {
            // A new calculator also restarts the Peek clock, because its start time is taken at
            // construction.
            _calculators[(int)TrafficCalculators.Data] = new TrafficCalculator(true);    
        }
        
       	private bool processIteration( object sender, EventArgs e )
		{
            lock (syncCalculators)
            {
                _controller.Process(e);
            }
            return true;
        }

        private void processNewSettings(TrafficSetup settings)
        {
            _tempSettings = settings;
            // The throw ends handling of this input inside processIteration; workCompleted uses
            // _tempSettings for the restart.
            throw new ModuleAlreadyRunningException();
        }

        private void error(Exception e)
        {
            CSU.Call<Exception>(this, OnError, e);
        }

        private void sendData(TrafficData data)
        {
            data.DeviceID = _deviceID;
            data.LaneID = _settings.lane_id;

            CSU.Call<TrafficData>(this, OnSendData, data);
        }

        private void processVehicle( VehicleData data )
        {
            try
            {
                // Only exit reports get a category, and only when a classification is set; the
                // category is chosen from the vehicle's Length.
                if (data.Out && (_settings.classification != null))
                {
                    data.VehicleType = _settings.classification.FindCategory(data.Length);
                }

                if (data.DetectorID == _settings.detector_id)
                {
                    //генерация события в процесс об прибытии машины
                    if (_settings.detect_presence_sw)
                        CSU.Call<VehicleData>(this, OnVehicle, data);

                    if (_settings.data_sw)
                    {
                        _calculators[(int)TrafficCalculators.Data].AccumulateVehicleData(data);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is reported through OnError and does not leave processIteration.
                error(e);
            }
        }

        private void processIncident(TrafficIncident data)
        {
            // Incidents are forwarded unchanged only when incident_sw is set.
            if (_settings.incident_sw)
            {
                CSU.Call(this, OnIncident, data);
            }
        }

        /// <summary>
        /// The dictionary's SyncRoot is the one lock object used for all calculator access.
        /// </summary>
        private Object syncCalculators { get { return ((System.Collections.ICollection)_calculators).SyncRoot; } }

        #endregion

        private TrafficSetup _settings;
        /// <summary>
        /// processNewSettings writes this on the worker, and workCompleted reads it for the
        /// restart.
        /// </summary>
        private TrafficSetup _tempSettings;
        private string _deviceID;
        private const int LOW_OCCUPANCY = 2;

        /// <summary>
        /// Keyed by TrafficCalculators cast to int; only the Data entry is used here.
        /// </summary>
        private Dictionary<int,TrafficCalculator> _calculators = new Dictionary<int,TrafficCalculator>();
        private SeparateThreadModule _worker = new SeparateThreadModule(false);
        private TypesController _controller = new TypesController();
        private Timer _timer;
	}
}
