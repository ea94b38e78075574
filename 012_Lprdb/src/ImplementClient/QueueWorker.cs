/*
 * Runs lookups one at a time on a background thread. Push enqueues a command under a lock and sets
 * the manual push event. Run starts a BackgroundWorker whose loop waits on the exit and push
 * events; each push wake-up dequeues one command and hands it to IQueryNumber.Execute. The push
 * event stays signalled while items remain, so the loop drains the queue one item per pass and
 * resets the event only when the queue is empty. Stop signals exit and waits for the loop to end;
 * Dispose also detaches a controller set by the two-argument constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Diagnostics = System.Diagnostics;

namespace Lprdb.ImplementClient
{
    internal class QueueWorker : InterfaceClient.IQueueWorker, IDisposable
    {
        private readonly AutoResetEvent _exitEvent = new AutoResetEvent(false);
        private readonly ManualResetEvent _pushEvent = new ManualResetEvent(false);
        private readonly Queue<InterfaceClient.INumberDetectedLprCommand> _command = new Queue<InterfaceClient.INumberDetectedLprCommand>();
        private WaitHandle[] _waitHandles;
        private BackgroundWorker _worker = null;

        private InterfaceClient.IQueryNumber _queryNumber = null;
        private bool _internalUse = false;
        public QueueWorker(InterfaceClient.IQueryNumber queryNumber)
        {
            if (queryNumber == null)
                throw new ArgumentNullException("IQueryNumber queryNumber");
            _queryNumber = queryNumber;
            // WaitAny returns the lowest signalled index, so exit at index 0 wins over pending
            // pushes, and commands still queued at Stop are not executed.
            _waitHandles = new WaitHandle[] { _exitEvent, _pushEvent };
        }
        public QueueWorker(InterfaceClient.IController ctrl, InterfaceClient.IQueryNumber queryNumber)
           : this(queryNumber)
        {
            if (ctrl == null)
                throw new ArgumentNullException("IController ctrl");
            _queryNumber.Ctrl = ctrl;
            // Marks that this instance attached the controller, so Dispose clears it only in that
            // case.
            _internalUse = true;
        }

        public void Push(InterfaceClient.INumberDetectedLprCommand number)
        {
            lock (_command)
            {
                _command.Enqueue(number);
            }
            // One Set can cover several queued commands because the event is manual-reset.
            _pushEvent.Set();
        }

        public void Run()
        {
            // Repeated calls do nothing while a worker exists; after Stop clears it, Run starts a
            // new one.
            if (_worker == null)
            {
                _worker = new BackgroundWorker();
                _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
                _worker.RunWorkerAsync();
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            while (WaitHandle.WaitAny(_waitHandles) != 0)
            {
                QueryNumber();
            }
        }

        private void QueryNumber()
        {
            try
            {
                InterfaceClient.INumberDetectedLprCommand cmd = null;
                lock (_command)
                {
                    cmd = _command.Dequeue();
                }

                try
                {
                    if (cmd != null)
                    {
                        _queryNumber.Execute(cmd);
                    }
                }
                finally
                {
                    // The empty check and Reset share the lock Push enqueues under, and Push calls
                    // Set only after enqueuing, so a command added around this point leaves the
                    // event signalled.
                    lock (_command)
                    {
                        if (!_command.Any()) // no queue
                        {
                            _pushEvent.Reset();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including those from Execute, are traced and swallowed, and the loop
                // keeps waiting.
                Diagnostics.Trace.WriteLine(string.Format("QueryNumber exception: {0}", ex.Message));
            }
        }

        public void Stop()
        {
            if (_worker == null)
                return;

            _exitEvent.Set();
            while (_worker.IsBusy)
            {
                // Stop blocks its caller until the loop exits, pumping Windows Forms messages
                // meanwhile.
                Application.DoEvents();
            }
            // The exit event is auto-reset and consumed by WaitAny, so a later Run starts a loop
            // that waits afresh.
            _worker = null;
        }

        public void Dispose()
        {
            if(_internalUse && _queryNumber != null)
            {
                _queryNumber.Ctrl = null;
            }
            Stop();
        }
    }
}
