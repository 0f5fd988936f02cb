/*
 * Times a using block from construction to Dispose and then reports the elapsed milliseconds
 * through PsrTrace.ReportMessage at NormalMessage level in the given category.
 */
using System;
using System.Diagnostics;

namespace PrisaRio
{
    public class PsrTraceStopwatch : IDisposable
    {
        private readonly Stopwatch _stopwatch;
        private readonly string _dbName;
        private readonly string _taskName;
        public virtual PsrTraceCategories Category { get; }

        public PsrTraceStopwatch(string dbName, string taskName, PsrTraceCategories category)
        {
            _dbName = dbName;
            _taskName = taskName;
            Category = category;
            _stopwatch = new Stopwatch();
            _stopwatch.Start();
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            var msg = _stopwatch.ElapsedMilliseconds;
            // The duration goes into the message text, not the duration argument. A task "Sync"
            // that took 250 ms logs "Sync: 250ms".
            PsrTrace.ReportMessage(_dbName, _taskName + ": " + msg + "ms", EscalationLevels.NormalMessage, Category);
        }
    }
}
