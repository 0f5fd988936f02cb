/*
 * Provides a disposable timing scope that takes category, level and caller parameters, but both
 * constructors and Dispose have empty bodies, so a using block around it records and reports
 * nothing; only CallerNameAdditionalDescription holds a value.
 */
using System;

namespace PrisaRio
{
    public class TimeMeasure : IDisposable
    {
        public string CallerNameAdditionalDescription { get; set; }

        public TimeMeasure(PsrTraceCategories category = PsrTraceCategories.Unknown, EscalationLevels escalationLevel = EscalationLevels.DebugMessage, string callerName = null, string callerFilePath = null)
        {
        }

        public TimeMeasure(PsrTraceCategories category, string callerNameAdditionalDescription, EscalationLevels? escalationLevel = EscalationLevels.DebugMessage, string callerName = null, string callerFilePath = null)
        {
        }

        public void Dispose()
        {
        }
    }
}
