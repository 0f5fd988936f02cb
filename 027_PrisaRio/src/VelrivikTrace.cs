/*
 * Sends log messages from the static ReportMessage calls either to a singleton trace listener or,
 * when no singleton exists, straight to System.Diagnostics.Trace with an elapsed-time prefix and a
 * padded category; TRACE is defined so that this Trace.WriteLine call is compiled in. The listener
 * adds itself to Trace.Listeners. Each message it sends gets a running id and a gap prefix.
 * Warnings and errors also go to the Windows event log, at most once a minute for the same text,
 * and every message is raised through NewLogMessageRecieved. In threaded mode, WriteLine queues
 * messages under _lockToken, and a BackgroundWorker drains the queue until the queue is disposed
 * or no message has arrived for about two seconds.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;

namespace PrisaRio
{
    public sealed class PsrTrace : TextWriterTraceListener
    {
        /// <summary>
        /// Longest wait for either message lock; when it runs out, TimedLock throws
        /// LockTimeoutException to the thread that was logging.
        /// </summary>
        private static readonly TimeSpan MaxMessageLockTime = TimeSpan.FromSeconds(10);
        /// <summary>
        /// Used only by the fallback path in ReportMessage while no singleton exists, and guarded
        /// by LastMessageTimeLock.
        /// </summary>
        private static DateTime LastMessageTime = DateTime.UtcNow;
        private static readonly object LastMessageTimeLock = new object();
        /// <summary>
        /// Width that fallback category names are padded to. It only grows: "ActiveDirectory" (15
        /// characters) raises it from 9 to 15, so later lines stay aligned.
        /// </summary>
        private static int CategoryPadding = 9;

        /// <summary>
        /// Guards _messages, including the switch to null in Dispose.
        /// </summary>
        private readonly object _lockToken = new object();

        private readonly BackgroundWorker _eventNotifier = new BackgroundWorker();
        /// <summary>
        /// Queue for threaded mode; null after Dispose, which is the stop signal for the drain
        /// loop.
        /// </summary>
        private List<Msg> _messages = new List<Msg>();
        private DateTime _lastMessageTime = DateTime.UtcNow;
        /// <summary>
        /// Incremented once for each sent message, so the ids handed out start at 1.
        /// </summary>
        private long _messageId;
        /// <summary>
        /// Keys are message text plus category. An entry means that text reached the event log
        /// within the last minute.
        /// </summary>
        private MemoryCache _errorLogCache = new MemoryCache("VelrivikTrace");

        private readonly bool _useThreadedReporting;

        private readonly PsrEventLog _eventlog;

        /// <summary>
        /// Set by CreateSingleton; the static ReportMessage overloads check it to pick the listener
        /// path or the fallback path.
        /// </summary>
        public static PsrTrace Instance { get; private set; }

        /// <summary>
        /// Tells the Trace infrastructure that this listener does its own locking.
        /// </summary>
        public override bool IsThreadSafe => true;

        /// <summary>
        ///  Ereignis zum Weiterleiten von Meldungen
        /// </summary>
        public event EventHandler<LogEventArgs> NewLogMessageRecieved;

        /// <summary>
        /// Registers the listener with Trace.Listeners first, so Trace.WriteLine calls anywhere in
        /// the process reach the WriteLine overrides below.
        /// </summary>
        private PsrTrace(string eventlogSourceName, bool useThreadedReporting)
        {
            Trace.Listeners.Add(this);

            this._eventlog = new PsrEventLog(eventlogSourceName);
            this._useThreadedReporting = useThreadedReporting;

            this._eventNotifier.WorkerSupportsCancellation = false;
            this._eventNotifier.WorkerReportsProgress = false;
            this._eventNotifier.DoWork += EventNotifier_SendEventMessagesThreaded;

            this.TraceOutputOptions = TraceOptions.Timestamp;
            this.Name = "VelrivikTrace";
        }

        /// <summary>
        /// Only the first call builds an instance; later calls keep the existing event-log source
        /// and threaded setting until DestroySingleton runs.
        /// </summary>
        public static void CreateSingleton(string applicationName, bool useThreadedReporting)
        {
            if (Instance == null)
            {
                Instance = new PsrTrace(applicationName, useThreadedReporting);
            }
        }

        public static void DestroySingleton()
        {
            Instance?.Dispose();
            Instance = null;
        }

        /// <summary>
        /// Drain loop on the worker thread. Every 300 ms it takes all queued messages and sends
        /// them. aliveUntilTime moves forward only when a batch is non-empty, so the loop ends
        /// about two seconds after the last message. The worker then stops being busy, and the next
        /// queued message starts it again.
        /// </summary>
        private void EventNotifier_SendEventMessagesThreaded(object sender, DoWorkEventArgs e)
        {
            var aliveUntilTime = DateTime.UtcNow;

            while (aliveUntilTime.AddSeconds(2) > DateTime.UtcNow)
            {
                // Kopie der wu versendenden Meldungen() anfertigen und die Originalliste leeren. Sollte die versendung aufgrund eines Fehlers in der hoch-
                // aktiven db-Log Logik scheitern, ist der Inhalt der List weg... Damit entsteht aber ggf. abr auch der Schaden.
                List<Msg> msgCopy;

                // The queue is copied and cleared under the lock, and the lock is released before
                // sending, so writers are not blocked while event handlers and the event log run.
                using (TimedLock.Lock(_lockToken, MaxMessageLockTime))
                {
                    // Null means Dispose has run; leaving the loop lets the worker finish.
                    if (_messages == null)
                    {
                        break;
                    }

                    msgCopy = _messages.ToList();
                    _messages.Clear();
                }

                if (msgCopy.Count > 0)
                {
                    aliveUntilTime = DateTime.UtcNow;
                }

                foreach (var msg in msgCopy)
                {
                    SendMessage(msg.DbName, msg.Time, msg.MsgLevel, msg.Category, msg.Message, msg.Tid, msg.DurationMs);
                }

                Thread.Sleep(300);
            }
        }

        /// <summary>
        ///   Überschrieben um auch den Tracelistener aus  Trace.Lister wieder zu entfernen.
        ///   https://msdn.microsoft.com/de-de/library/system.diagnostics.tracelistener.dispose(v=vs.110).aspx
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Nulling the queue under the same lock the drain loop uses makes a running loop stop
            // on its next pass.
            lock (_lockToken)
            {
                _messages = null;
            }

            this._eventNotifier.DoWork -= EventNotifier_SendEventMessagesThreaded;
            this._eventNotifier.Dispose();

            // Removed from Trace.Listeners so Trace stops calling into a disposed listener.
            Trace.Listeners.Remove(this);
            this.Close();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Physikalische Ausgabe einer Meldung. Diese wird ggf. noch in den WindowsEventLog und ggf. auch in die DB Tabelle eines Kunden weitergeleitet.
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="time"></param>
        /// <param name="escalationLevel"></param>
        /// <param name="category"></param>
        /// <param name="message"></param>
        private void SendMessage(string databaseName, DateTime time, EscalationLevels escalationLevel, PsrTraceCategories category, string message, int managedThreadId, long? functionCallDurationMs)
        {
            // Each call advances the shared id, even when several threads send at once.
            Interlocked.Increment(ref this._messageId);

            // Zeit seit letzter Meldung berechnen - für die Persistanz
            var secondsSinceLastMsg = (DateTime.UtcNow - this._lastMessageTime).TotalSeconds;
            this._lastMessageTime = DateTime.UtcNow;

            var msgForEvent = message;
            // Sekunden an Messagetext dran damit sich das in der Konsole gut auswerten last
            if (secondsSinceLastMsg > 9)
            {
                msgForEvent = "[+" + secondsSinceLastMsg.ToString("0.").PadLeft(3) + "s] " + msgForEvent;
            }
            else
            {
                msgForEvent = "[+" + secondsSinceLastMsg.ToString("F1") + "s] " + msgForEvent;
            }

            // The event carries the text with the gap prefix and a UTC time, while the event-log
            // entry below uses the raw message.
            var eventArgs = new LogEventArgs(databaseName, this._messageId, time.ToUniversalTime(), escalationLevel, category, msgForEvent, managedThreadId, functionCallDurationMs);


            // Fehler zudem ins Windows EventLog schreiben - aber nicht mehrmals bei den selben Fehlerbotschaften
            if (escalationLevel >= EscalationLevels.WarningMessage && !string.IsNullOrWhiteSpace(message))
            {
                // Nur wenn nicht schon unter selber message im cache, auch ins Eventlog logen!
                var msg = $"{message}{Environment.NewLine}{Environment.NewLine}Module \"{category}\"";
                if (!(_errorLogCache.Get(msg) is string))
                {
                    Instance._eventlog.WriteLog(escalationLevel, msg);
                    // Absolute one-minute expiry; after that, the same text and category are
                    // written to the event log again.
                    _errorLogCache.Add(msg, "ok", new CacheItemPolicy { AbsoluteExpiration = DateTimeOffset.UtcNow.LocalDateTime.AddMinutes(1) });
                }
            }

            // Meldung melden
            this.NewLogMessageRecieved?.Invoke(this, eventArgs);
        }

        #region Publikation

        /// <summary>
        ///   Überschreibung, die sicherstellt das immer nur die Write-Methode mit dem Meldung, Kategorie und "independents"-Parameter verwendet wird.
        ///   Alle andern Zielvariationen sind unterstützt.
        /// </summary>
        /// <param name="message"></param>
        public override void Write(string message)
        {
            // Any Trace.Write call that reaches this listener throws here; only the WriteLine
            // routes are accepted.
            throw new NotImplementedException("Nur ReportMessage wird unterstützt!");
        }

        /// <summary>
        ///   Meldung einfach nur protokollieren ohne alles
        ///   https://msdn.microsoft.com/de-de/library/system.diagnostics.tracelistener.writeline(v=vs.110).aspx
        /// </summary>
        /// <param name="message"></param>
        public override void WriteLine(string message)
        {
            // A null message becomes empty. Plain Trace.WriteLine calls are logged at
            // VerboseMessage level in the Data category with the calling thread's id.
            this.WriteLine(null, message ?? string.Empty, EscalationLevels.VerboseMessage, PsrTraceCategories.Data, Thread.CurrentThread.ManagedThreadId, null);
        }

        /// <summary>
        ///   Meldung einfach nur protokollieren ohne alles
        ///   https://msdn.microsoft.com/de-de/library/system.diagnostics.tracelistener.writeline(v=vs.110).aspx
        /// </summary>
        /// <param name="message"></param>
        public override void WriteLine(string message, string category)
        {
            PsrTraceCategories cat;
            // Case-insensitive parse, so "ou" maps to Ou and "Ou, Data" maps to both flags. Empty
            // or unknown names fall back to Data.
            if (string.IsNullOrEmpty(category) || !(Enum.TryParse(category, true, out cat)))
            {
                cat = PsrTraceCategories.Data;
            }

            this.WriteLine(null, message, EscalationLevels.VerboseMessage, cat, Thread.CurrentThread.ManagedThreadId, null);
        }

        /// <summary>
        /// Meldung einfach nur protokollieren ohne alles
        /// https://msdn.microsoft.com/de-de/library/system.diagnostics.tracelistener.writeline(v=vs.110).aspx
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="message"></param>
        /// <param name="msgLevel"></param>
        /// <param name="category"></param>
        /// <param name="managedThreadId"></param>
        /// <param name="durationMs"></param>
        public void WriteLine(string dbName, string message, EscalationLevels msgLevel, PsrTraceCategories category, int managedThreadId, long? durationMs = null)
        {
            // Without threaded reporting, the message is sent synchronously on the caller's
            // thread, including event handlers and the event-log write.
            if (!this._useThreadedReporting)
            {
                SendMessage(dbName, DateTime.UtcNow, msgLevel, category, message, managedThreadId, durationMs);

                return;
            }

            // Meldungen erzeugen immer external - gelistet wird immer erst einmal in der Liste
            using (TimedLock.Lock(this._lockToken, MaxMessageLockTime))
            {
                this._messages.Add(new Msg
                {
                    DbName = dbName,
                    Time = DateTime.UtcNow,
                    MsgLevel = msgLevel,
                    Category = category,
                    Message = message,
                    Tid = managedThreadId,
                    DurationMs = durationMs
                });
                // Starts the worker only when it is idle; a running worker picks up this entry on
                // its next 300 ms pass.
                if (!this._eventNotifier.IsBusy)
                {
                    this._eventNotifier.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        ///   Meldung protokollieren.
        /// </summary>
        /// <param name="dbName"></param>
        /// <param name="message">Freier Text (sollte mit Punkt enden)</param>
        /// <param name="escalationLevel">Dringlichkeit. Normale Meldung = Grün = Low Level</param>
        /// <param name="category">Thematik</param>
        public static void ReportMessage(string dbName, string message, EscalationLevels escalationLevel = EscalationLevels.VerboseMessage, PsrTraceCategories category = PsrTraceCategories.Data)
        {
            // Fills in the calling thread's id and no duration.
            ReportMessage(dbName, message, escalationLevel, category, Thread.CurrentThread.ManagedThreadId, null);
        }

        /// <summary>
        /// escalationLevel defaults to ErrorMessage, so exceptions reach the event log unless the caller
        /// lowers the level.
        /// </summary>
        public static void ReportMessage(string dbName, string information, Exception exception, PsrTraceCategories category = PsrTraceCategories.Data, EscalationLevels escalationLevel = EscalationLevels.ErrorMessage)
        {
            var msg = GetMessageFromException(information, exception);

            ReportMessage(dbName, msg, escalationLevel, category);
        }

        /// <summary>
        /// Builds "whatHappened: Type: Message" followed by inner exceptions, then two spaces, a
        /// newline and the stack trace. For example, "Load failed" with an
        /// InvalidOperationException "x" gives "Load failed: InvalidOperationException: x". A blank
        /// whatHappened drops the prefix.
        /// </summary>
        public static string GetMessageFromException(string whatHappened, Exception exc)
        {
            string msg;
            if (string.IsNullOrWhiteSpace(whatHappened))
            {
                msg = UnrollExceptionMessage(exc);
            }
            else
            {
                msg = whatHappened + ": " + UnrollExceptionMessage(exc);
            }

            if (!string.IsNullOrWhiteSpace(exc?.StackTrace))
            {
                msg += "  " + Environment.NewLine + exc.StackTrace;
            }

            // SQL exception messages can contain connection strings, so they go through password
            // masking.
            if (exc is System.Data.SqlClient.SqlException)
            {
                msg = MaskPasswordFromConnectionString(msg);
            }

            return msg;
        }

        /// <summary>
        /// Searches an upper-case copy so the match is case-insensitive, then cuts the original at
        /// the same indices. If "PASSWORD=abc;" is found at index i, the match length is 13,
        /// position = i+9 and lengthOfMatch = 3, so "abc" becomes "{Password}" and the ";" stays.
        /// Only the first match is replaced, and any exception leaves the message unchanged.
        /// </summary>
        private static string MaskPasswordFromConnectionString(string message)
        {
            try
            {
                var msgUpper = message.ToUpper();
                if (msgUpper.Contains("CONNECTION STRING"))
                {
                    msgUpper = message.ToUpper();

                    var m = System.Text.RegularExpressions.Regex.Match(msgUpper, "PASSWORD=([^;])*;");

                    var lengthOfMatch = m.Length - 10;
                    var position = m.Index + 9;
                    message = message.Substring(0, position) + "{Password}" + message.Substring(position + lengthOfMatch, msgUpper.Length - (position + lengthOfMatch));
                }
            }
            catch (Exception)
            {
                // dont want to catch an exception in here
            }
            return message;
        }

        /// <summary>
        /// Recursive. An AggregateException lists each inner exception between braces, with its
        /// stack trace. Any other exception gives "Type: Message", then its inner chain, each item
        /// on a new line because nested calls pass doLineBreak. A null exception yields null.
        /// </summary>
        private static string UnrollExceptionMessage(Exception exc, bool doLineBreak = false)
        {
            if (exc == null)
            {
                return null;
            }

            var message = "";
            var aexc = exc as AggregateException;
            if (aexc != null)
            {
                message += Environment.NewLine + "AggregateException" + Environment.NewLine + "{";
                foreach (var innerException in aexc.InnerExceptions)
                {
                    message += UnrollExceptionMessage(innerException, true);
                    if (!string.IsNullOrWhiteSpace(innerException.StackTrace))
                    {
                        message += Environment.NewLine + innerException.StackTrace + Environment.NewLine;
                    }
                }

                message += Environment.NewLine + "}" + Environment.NewLine;
            }
            else
            {
                message = exc.GetType().Name + ": " + exc.Message;
                if (doLineBreak)
                {
                    message = Environment.NewLine + message;
                }

                if (exc.InnerException != null)
                {
                    message += UnrollExceptionMessage(exc.InnerException, true);
                }
            }

            return message;
        }

        /// <summary>
        /// With a singleton, the message goes through its WriteLine. Without one, the message gets
        /// a gap prefix and padded category here and is passed to whatever Trace listeners exist.
        /// </summary>
        public static void ReportMessage(string dbName, string message, EscalationLevels msgLevel, PsrTraceCategories category, int managedThreadId, long? durationMs)
        {
            if (Instance != null)
            {
                Instance.WriteLine(dbName, message, msgLevel, category, managedThreadId, durationMs);
                return;
            }

            var categoryString = category.ToString();
            // Widens the shared padding when a longer category name appears.
            if (categoryString.Length > CategoryPadding)
            {
                Interlocked.Exchange(ref CategoryPadding, categoryString.Length);
            }

            // The read and the update of LastMessageTime happen under one lock, so each gap spans
            // two consecutive fallback messages.
            using (TimedLock.Lock(LastMessageTimeLock, MaxMessageLockTime))
            {
                var secondsSinceLastMsg = (DateTime.UtcNow - LastMessageTime).TotalSeconds;

                if (secondsSinceLastMsg > 9)
                {
                    message = "[+" + secondsSinceLastMsg.ToString("0.").PadLeft(3) + "s] " + message;
                }
                else
                {
                    message = "[+" + secondsSinceLastMsg.ToString("F1") + "s] " + message;
                }

                // A null duration compares as false, so only positive durations are appended, e.g.
                // "(250ms)".
                if (durationMs > 0)
                {
                    message += $"({durationMs}ms)";
                }

                LastMessageTime = DateTime.UtcNow;
            }

            Trace.WriteLine(message, categoryString.PadRight(CategoryPadding));
        }

        #endregion Publikation

        /// <summary>
        /// Snapshot of one queued message, drained by the worker and passed field by field to
        /// SendMessage.
        /// </summary>
        private struct Msg
        {
            public DateTime Time;
            public PsrTraceCategories Category;
            public string DbName;
            public EscalationLevels MsgLevel;
            public string Message;
            public int Tid;
            public long? DurationMs;
        }
    }
}
