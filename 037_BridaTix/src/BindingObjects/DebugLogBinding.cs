/*
 * Records one debug log entry: its trace category, text, warning-or-error flag and creation time.
 * Only the flag can change after construction.
 */
using JalrotorStringLib;
using PrisaRio;
using System;

#nullable enable
namespace BridaTix.BindingObjects
{
    public class DebugLogBinding
    {
        public PsrTraceCategories Category { get; }
        public bool IsWarningOrError { get; set; }
        public string Text { get; }
        public DateTime Date { get; }

        public DebugLogBinding(PsrTraceCategories category, string text, bool isWarningOrError)
        {
            // The timestamp is the local clock at construction, not a value the caller passes in.
            this.Date = DateTime.Now;
            this.Category = category;
            this.Text = text;
            this.IsWarningOrError = isWarningOrError;
        }
    }
}
