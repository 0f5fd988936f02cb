using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using PrisaRio;
using Xunit;

namespace Security.Tests.PrisaRio
{
    // PsrTrace is a process-wide singleton: these tests run one after the other.
    [Collection("PsrTrace")]
    public class PsrTraceTests : IDisposable
    {
        // Other tests may trace at the same time: only messages carrying this mark count.
        private const string Mark = "[trace-test] ";
        private readonly List<LogEventArgs> _received = new List<LogEventArgs>();

        private void Listen(bool threaded)
        {
            PsrTrace.CreateSingleton("PSRServer", threaded);
            PsrTrace.Instance.NewLogMessageRecieved += (s, e) => { if (e.Message.Contains(Mark)) lock (_received) _received.Add(e); };
        }

        public void Dispose() => PsrTrace.DestroySingleton();

        [Fact]
        public void ReportedMessageReachesTheListenerWithLevelAndCategory()
        {
            Listen(false);

            PsrTrace.ReportMessage("db1", Mark + "saved", EscalationLevels.WarningMessage, PsrTraceCategories.Tags);
            PsrTrace.ReportMessage(null, Mark + "load failed", new InvalidOperationException("boom"));

            Assert.Equal(2, _received.Count);
            Assert.Equal("db1", _received[0].DatabaseName);
            Assert.Equal(EscalationLevels.WarningMessage, _received[0].EscalationLevel);
            Assert.Equal(PsrTraceCategories.Tags, _received[0].Category);
            Assert.EndsWith("saved", _received[0].Message);
            Assert.Equal(EscalationLevels.ErrorMessage, _received[1].EscalationLevel);
            Assert.EndsWith("load failed: InvalidOperationException: boom", _received[1].Message);
        }

        [Fact]
        public void TraceApiMessagesArriveVerboseWithTheirNamedCategory()
        {
            Listen(false);

            Trace.WriteLine(Mark + "via trace", "tags");
            Trace.WriteLine(Mark + "no such category", "nonsense");

            Assert.Equal(new List<PsrTraceCategories> { PsrTraceCategories.Tags, PsrTraceCategories.Data }, _received.ConvertAll(e => e.Category));
            Assert.All(_received, e => Assert.Equal(EscalationLevels.VerboseMessage, e.EscalationLevel));
        }

        [Fact]
        public void ThreadedReportingDeliversTheMessageFromTheWorker()
        {
            Listen(true);

            PsrTrace.ReportMessage(null, Mark + "queued", EscalationLevels.NormalMessage, PsrTraceCategories.Client);

            for (var i = 0; i < 50 && _received.Count == 0; i++)
            {
                Thread.Sleep(100);
            }
            Assert.EndsWith("queued", Assert.Single(_received).Message);
        }

        [Fact]
        public void WithoutTheSingletonMessagesGoToTheTraceWithTheirCategoryLabel()
        {
            var output = new StringWriter();
            var listener = new TextWriterTraceListener(output);
            Trace.Listeners.Add(listener);
            try
            {
                PsrTrace.ReportMessage(null, Mark + "data", EscalationLevels.DebugMessage, PsrTraceCategories.Data);
                PsrTrace.ReportMessage(null, Mark + "ui", EscalationLevels.DebugMessage, PsrTraceCategories.WpfAndUi);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            var labels = output.ToString().Split('\n').Where(line => line.Contains(Mark)).Select(line => line.Substring(0, line.IndexOf(':')).Trim());
            Assert.Equal(new[] { "Data", "WpfAndUi" }, labels);
        }
    }

    public class TimedLockTests
    {
        [Fact]
        public void LockIsHeldUntilDisposed()
        {
            var token = new object();
            using (TimedLock.Lock(token))
            {
                Assert.True(Monitor.IsEntered(token));
            }
            Assert.False(Monitor.IsEntered(token));
        }

        [Fact]
        public void LockHeldElsewhereTimesOut()
        {
            var token = new object();
            var held = new ManualResetEventSlim();
            var release = new ManualResetEventSlim();
            var holder = new Thread(() => { lock (token) { held.Set(); release.Wait(); } });
            holder.Start();
            held.Wait();
            try
            {
                Assert.Throws<LockTimeoutException>(() => TimedLock.Lock(token, TimeSpan.FromMilliseconds(50)));
            }
            finally
            {
                release.Set();
                holder.Join();
            }
        }
    }
}
