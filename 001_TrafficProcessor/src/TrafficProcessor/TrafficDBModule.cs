/*
 * Hands device/lane settings, traffic data and incidents to a background SeparateThreadModule.
 * Each processIteration gives the item to a TypesController, which calls the writer method
 * registered for its type. Errors from the writer, from an iteration or from the worker's
 * completion all go out through OnError. Connect opens the writer and starts the worker,
 * Disconnect stops the worker, and workCompleted then disconnects the writer. WriteTrafficIncident
 * uses the last settings written, so settings must be placed before any incident.
 */
using System;
using System.ComponentModel;
using DRAREREX.Misc;
using DRAREREX.SeparateThread;

namespace TrafficProcessor
{
    /// <summary>
    /// Modules that stores data in DB.
    /// </summary>
    internal class TrafficDBModule : IDBModule, DRAREREX.Misc.IErrorReporter, IReceiveTrafficData
    {

        public TrafficDBModule()
        {
            _worker = new SeparateThreadModule(true);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workCompleted);
            _worker.OnProcessIteration += new SeparateThreadModule.OneIterationHandler(processIteration);
            // Forwards writer errors, such as a failed connect, to this module's listeners.
            _writer.OnError += (sender, e) => error(e.Data);
            // Each registration pairs a data type with the writer method that stores it.
            _controller.Register(new CEAProcessor<DeviceLaneSettings>(_writer.WriteDeviceLaneSettings));
            _controller.Register(new CEAProcessor<TrafficData>(_writer.WriteTrafficData));
            _controller.Register(new CEAProcessor<TrafficIncident>(_writer.WriteTrafficIncident));
        }

        public void Connect()
        {
            // A second Connect while the worker runs neither reconnects nor restarts it.
            if (!_worker.Working)
            {
                _writer.Connect();
                _worker.Start();
            }
        }

        public void Disconnect()
        {
            _worker.Stop();
        }

        public void SetupDeviceAndLane(DeviceLaneSettings settings)
        {
            _worker.Place(settings);
        }

        #region IErrorReporter members
        public event ContainingEventHandler<Exception> OnError;
        #endregion


        #region IReceiveTrafficData members
        public void OnReceiveData(object sender, ContainingEventArgs<TrafficData> e)
        {
            _worker.Place(e.Data);
        }

        public void OnVehicle(object sender, ContainingEventArgs<VehicleData> e)
        {
            // Vehicle data and queue counts are not handled by this module and throw.
            throw new NotSupportedException();
        }

        public void OnIncident(object sender, ContainingEventArgs<TrafficIncident> e)
        {
            _worker.Place(e.Data);
        }

        public void OnReceiveQueueCount(object sender, ContainingEventArgs<int> e)
        {
            throw new NotSupportedException();
        }
        #endregion

        private void workCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A worker error is reported before the writer is disconnected.
            if (e.Error != null)
                error(e.Error);
            try
            {
                _writer.Disconnect();
            }
            catch (Exception eof)
            {
                error(eof);
            }
        }

        /// <summary>
        /// Returns false only after reporting an exception thrown by processing.
        /// </summary>
        private bool processIteration(object sender, EventArgs e)
        {
            try
            {
                _controller.Process(e);
            }
            catch (Exception ex)
            {
                error(ex);
                return false;
            }
            return true;
        }

        private void error(Exception e)
        {
            CSU.Call(this, OnError, e);
        }

        private SeparateThreadModule _worker = null;

        private ITrafficDBWriter _writer = new TrafficDBWriter();

        DRAREREX.Misc.TypesController _controller = new DRAREREX.Misc.TypesController();
    }
}
