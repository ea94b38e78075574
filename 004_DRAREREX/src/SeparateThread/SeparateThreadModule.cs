using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DRAREREX.Misc;

namespace DRAREREX.SeparateThread
{
    /// <summary>
    /// A worker thread that hands each placed item, wrapped in ContainingEventArgs, to
    /// OnProcessIteration, one at a time and in order. The queue outlives the thread: items placed
    /// while it is stopped wait for the next Start. An exception from an iteration ends the worker
    /// and arrives in RunWorkerCompleted's Error; RunWorkerCompleted is raised after Working has
    /// turned false, so its handler may Start again.
    /// </summary>
    public class SeparateThreadModule
    {
        /// <summary>
        /// Processes one item; the result tells whether the item was handled.
        /// </summary>
        public delegate bool OneIterationHandler(object sender, EventArgs e);

        private readonly bool _stopOnFailure;
        private readonly Queue<EventArgs> _queue = new Queue<EventArgs>();
        private Thread _thread;
        private bool _stopping;

        /// <param name="stopOnFailure">When true, an iteration that returns false ends the worker as
        /// Stop does.</param>
        public SeparateThreadModule(bool stopOnFailure)
        {
            _stopOnFailure = stopOnFailure;
        }

        public event OneIterationHandler OnProcessIteration;

        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public bool Working
        {
            get { lock (_queue) return _thread != null; }
        }

        /// <summary>
        /// Does nothing while the worker runs.
        /// </summary>
        public void Start()
        {
            lock (_queue)
            {
                if (_thread != null)
                    return;
                _stopping = false;
                _thread = new Thread(run) { IsBackground = true, Name = GetType().Name };
                _thread.Start();
            }
        }

        /// <summary>
        /// Ends the worker after the item in hand; the items still queued stay for the next Start.
        /// </summary>
        public void Stop()
        {
            lock (_queue)
            {
                _stopping = true;
                Monitor.PulseAll(_queue);
            }
        }

        public void Place<T>(T item)
        {
            lock (_queue)
            {
                _queue.Enqueue(new ContainingEventArgs<T>(item));
                Monitor.PulseAll(_queue);
            }
        }

        private void run()
        {
            Exception error = null;
            bool cancelled = false;
            try
            {
                while (true)
                {
                    EventArgs item;
                    lock (_queue)
                    {
                        while (_queue.Count == 0 && !_stopping)
                            Monitor.Wait(_queue);
                        if (_stopping)
                        {
                            cancelled = true;
                            break;
                        }
                        item = _queue.Dequeue();
                    }
                    var handler = OnProcessIteration;
                    if (handler != null && !handler(this, item) && _stopOnFailure)
                        break;
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            lock (_queue)
                _thread = null;
            var completed = RunWorkerCompleted;
            if (completed != null)
                completed(this, new RunWorkerCompletedEventArgs(null, error, cancelled));
        }
    }
}
