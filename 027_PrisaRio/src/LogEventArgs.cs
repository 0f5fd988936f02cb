/*
 * Holds one log entry for subscribers of the trace's new-message event; every property is fixed at
 * construction except Message, which has a public setter.
 */
using System;


namespace PrisaRio
{
    public class LogEventArgs : EventArgs
    {
        #region constructor

        public LogEventArgs(string databaseName, long messageId, DateTime time, EscalationLevels escalationLevel, PsrTraceCategories category, string message, int  managedThreadId, long? functionCallDurationMs)
        {
            DatabaseName = databaseName;
            MessageId = messageId;
            Time = time;
            EscalationLevel = escalationLevel;
            Category = category;
            Message = message;
            ManagedThreadId = managedThreadId;
            FunctionCallDurationMs = functionCallDurationMs;
        }

        #endregion constructor


        #region properties

        public string DatabaseName { get; }
        public long MessageId { get; }
        public DateTime Time { get; }
        public EscalationLevels EscalationLevel { get; }
        public PsrTraceCategories Category { get; }
        /// <summary>
        /// ConsoleAndLogging splits this on Environment.NewLine to separate a headline from a stack
        /// trace.
        /// </summary>
        public string Message { get; set; }
        public int ManagedThreadId { get; }
        /// <summary>
        /// Null when no duration was measured; ConsoleAndLogging prints a duration only when above
        /// zero.
        /// </summary>
        public long? FunctionCallDurationMs { get; }

        #endregion properties
    }
}
