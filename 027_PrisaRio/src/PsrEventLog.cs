/*
 * Writes messages to the Windows event log under one source name, mapping escalation levels to
 * entry types. Default is a shared instance for ApplicationEventSource, created on first access.
 * After the first SecurityException an instance reports the failure through PsrTrace and then
 * skips every later write.
 */
using System.Diagnostics;
using System.Security;


namespace PrisaRio
{
    /// <summary>
    /// Wrapper
    /// </summary>
    public class PsrEventLog
    {
        #region constants

        public const string ApplicationEventSource = "PSRServer"; //do NOT change

        #endregion constants

        #region singleton

        private static PsrEventLog _default;
        public static PsrEventLog Default
        {
            get { return _default ?? (_default = new PsrEventLog(ApplicationEventSource)); }
        }

        #endregion singleton


        #region constructor
        public PsrEventLog(string sourceName)
        {
            _sourceName = sourceName;
        }
        #endregion constructor

        #region methods

        /// <summary>
        /// WarningMessage and ErrorMessage map to Warning and Error entries; every other level
        /// becomes Information.
        /// </summary>
        public void WriteLog(EscalationLevels level, string message)
        {
            if(_noRightsOnEventLog)
                return;

            var eventType = EventLogEntryType.Information;
            switch(level)
            {
                case EscalationLevels.WarningMessage:
                    eventType = EventLogEntryType.Warning;
                    break;
                case EscalationLevels.ErrorMessage:
                    eventType = EventLogEntryType.Error;
                    break;
            }

            try
            {
                EventLog.WriteEntry(_sourceName, message, eventType);
            }
            catch(SecurityException ex)
            {
                // Only a SecurityException is caught; it is reported once and the flag stops
                // further attempts.
                PsrTrace.ReportMessage(null, "Could not write to event-log (missing event source)", ex, PsrTraceCategories.Client);
                _noRightsOnEventLog = true;
            }            
        }


        #endregion methods

        #region variables

        private readonly string _sourceName;
        /// <summary>
        /// Set after the first SecurityException and never cleared for the life of the instance.
        /// </summary>
        private bool _noRightsOnEventLog;

        #endregion variables
    }
}
