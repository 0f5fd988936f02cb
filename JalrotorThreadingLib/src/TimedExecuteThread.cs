using System;
using System.Threading;
using PrisaRio;

namespace JalrotorThreadingLib
{
    public delegate void TimedExecuteDelegate(DateTime lastExecutionTime, CancelationToken cancelationToken, object passedThroughDataObject, bool isManuallyQueued);

    /// <summary>
    /// Background thread that runs the callback every interval, or at once when a run is queued.
    /// A failing run is traced and the next one still comes.
    /// </summary>
    public class TimedExecuteThread : IDisposable
    {
        private readonly string _name;
        private readonly string _dbName;
        private readonly TimeSpan _interval;
        private readonly TimedExecuteDelegate _execute;
        private readonly PsrTraceCategories _category;
        private readonly AutoResetEvent _wakeUp = new AutoResetEvent(false);
        private readonly CancelationToken _cancelationToken = new CancelationToken();
        private Thread _thread;
        private bool _queued;

        public TimedExecuteThread(string name, string dbName, TimeSpan interval, TimedExecuteDelegate execute, PsrTraceCategories category = PsrTraceCategories.Unknown)
        {
            _name = name;
            _dbName = dbName;
            _interval = interval;
            _execute = execute;
            _category = category;
        }

        /// <summary>
        /// The first run comes at once, later ones every interval.
        /// </summary>
        public void Start()
        {
            Start(TimeSpan.Zero, null);
        }

        public void Start(TimeSpan startDelay, object passedThroughDataObject)
        {
            _thread = new Thread(() => Run(startDelay, passedThroughDataObject)) { Name = _name, IsBackground = true };
            _thread.Start();
        }

        public void QueueExecute()
        {
            _queued = true;
            _wakeUp.Set();
        }

        /// <summary>
        /// Cancels the thread and waits up to the given seconds for a running callback to end.
        /// </summary>
        public void Stop(int waitSeconds)
        {
            _cancelationToken.DoCancel = true;
            _wakeUp.Set();
            _thread?.Join(TimeSpan.FromSeconds(waitSeconds));
        }

        private void Run(TimeSpan delay, object passedThroughDataObject)
        {
            DateTime lastExecutionTime = DateTime.MinValue;
            _wakeUp.WaitOne(delay);
            while (!_cancelationToken.DoCancel)
            {
                bool isManuallyQueued = _queued;
                _queued = false;
                try
                {
                    _execute(lastExecutionTime, _cancelationToken, passedThroughDataObject, isManuallyQueued);
                }
                catch (Exception ex)
                {
                    PsrTrace.ReportMessage(_dbName, _name, ex, _category);
                }

                lastExecutionTime = DateTime.Now;
                _wakeUp.WaitOne(_interval);
            }
        }

        public void Dispose()
        {
            Stop(0);
        }
    }
}
