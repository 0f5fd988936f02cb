using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using PrisaRio;
using BridaTix.BindingObjects;

namespace BridaTix.Helpers
{
    /// <summary>
    /// In-memory debug log shown by the debug log window; entries are also traced.
    /// </summary>
    public static class DebugHelper
    {
        public static ObservableCollection<DebugLogBinding> LogContent { get; } = new ObservableCollection<DebugLogBinding>();

        public static void WriteInitialMessage()
        {
            var process = Process.GetCurrentProcess();
            AddDebugEntry($"Debug log of {process.ProcessName} ({process.Id}), {Environment.OSVersion}, {DateTime.Now}", PsrTraceCategories.WpfAndUi);
        }

        public static void AddDebugEntry(Exception exception, PsrTraceCategories category = PsrTraceCategories.Data)
        {
            AddDebugEntry(exception?.ToString(), category, true);
        }

        public static void AddDebugEntry(Exception exception, string text)
        {
            AddDebugEntry(text + Environment.NewLine + exception, PsrTraceCategories.Data, true);
        }

        public static void AddDebugEntry(Exception exception, PsrTraceCategories category, string text)
        {
            AddDebugEntry(text + Environment.NewLine + exception, category, true);
        }

        public static void AddDebugEntry(string text, PsrTraceCategories category = PsrTraceCategories.Unknown, bool isWarningOrError = false)
        {
            PsrTrace.ReportMessage(null, text, isWarningOrError ? EscalationLevels.WarningMessage : EscalationLevels.VerboseMessage, category);

            var entry = new DebugLogBinding(category, text, isWarningOrError);
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
                dispatcher.BeginInvoke(new Action(() => LogContent.Add(entry)));
            else
                LogContent.Add(entry);
        }
    }
}
