/*
 * Logs the exception to the trace at error level under the WPF and UI category, then shows it
 * through the seven-argument ShowMessage overload. That overload is fed the session's
 * health-status service and the UI scale and debug options, so callers pass only the exception, an
 * optional message and the connection-lost flag.
 */
using System;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Utils;
using PrisaRio;
using BridaTix.ExceptionHandling;
using PsrWpfClient.Utils;

namespace PsrWpfClient.ExceptionHandling
{
    public class ExceptionNotificationHelper : ExceptionNotificationHelperBase
    {
        
        public static void ShowMessage(Exception exception, bool showConnectionLostMessage = true)
        {
            PsrTrace.ReportMessage(CurrentSession.DatabaseName, exception.ToString(),
                EscalationLevels.ErrorMessage,
                PsrTraceCategories.WpfAndUi);

            ShowMessage(null, exception, CurrentSession.HealthStatusService, OptionWpfHelper.ApplicationUiScale, OptionWpfHelper.Debug, showConnectionLostMessage, false);
        }

        public static void ShowMessage(string message, Exception exception, bool showConnectionLostMessage = true)
        {
            PsrTrace.ReportMessage(CurrentSession.DatabaseName, exception.ToString(),
                EscalationLevels.ErrorMessage,
                PsrTraceCategories.WpfAndUi);

            ShowMessage(message, exception, CurrentSession.HealthStatusService, OptionWpfHelper.ApplicationUiScale, OptionWpfHelper.Debug, showConnectionLostMessage, false);
        }

        /// <summary>
        /// Asks ProgressbarHelper, so both helpers agree on what counts as a lost connection.
        /// </summary>
        public static bool IsExceptionConnectionDownException(Exception exception)
        {
            return ProgressbarHelper.IsExceptionConnectionDownException(exception);
        }
    }

}
