using System;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows;
using AlleRo;
using AlleLio;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.ViewModel;

namespace BridaTix.ExceptionHandling
{
    /// <summary>
    /// Shows an error to the user. A lost connection to the server gets the connection lost dialog
    /// (one at a time, closed again once the server is back), any other error the exception
    /// notification that can be mailed or copied.
    /// </summary>
    public class ExceptionNotificationHelperBase
    {
        private static WpfUiWindowDialogService _connectionLostDialog;

        protected static void ShowMessage(string message, Exception exception, IHealthStatusService healthStatusService, double uiScale, bool debug,
            bool showConnectionLostMessage, bool shutdownOnClose)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(() => ShowMessage(message, exception, healthStatusService, uiScale, debug, showConnectionLostMessage, shutdownOnClose));
                return;
            }

            var errorText = exception == null ? message : ExceptionHelper.GetExceptionText(exception);
            if (exception != null && !string.IsNullOrEmpty(message))
                errorText = message + Environment.NewLine + errorText;

            if (IsConnectionLost(exception))
            {
                if (showConnectionLostMessage && _connectionLostDialog == null)
                    ShowConnectionLostDialog(errorText, healthStatusService, uiScale);
                return;
            }

            using (var dialogService = new WpfUiWindowDialogService())
            using (var viewModel = new ExceptionNotificationViewModel(dialogService.Close, JalrotorMessageBoxViewResource.Error, errorText, uiScale, exception?.ToString(), debug))
            {
                dialogService.ShowDialog(JalrotorMessageBoxViewResource.Error, viewModel, uiScale, new DialogOptions(500) { AllowResize = true });
            }

            if (shutdownOnClose)
                Application.Current?.Shutdown();
        }

        public static void ClosePendingConnectionLostDialog()
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(ClosePendingConnectionLostDialog);
                return;
            }

            _connectionLostDialog?.Close();
        }

        /// <summary>
        /// Opens the mail program with a new mail (mailto).
        /// </summary>
        public static void SendEmail(string subject, string body)
        {
            Process.Start("mailto:?subject=" + Uri.EscapeDataString(subject ?? string.Empty) + "&body=" + Uri.EscapeDataString(body ?? string.Empty));
        }

        private static bool IsConnectionLost(Exception exception)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current is FaultException)
                    return false;
                if (current is CommunicationException || current is TimeoutException)
                    return true;
            }

            return false;
        }

        private static void ShowConnectionLostDialog(string errorText, IHealthStatusService healthStatusService, double uiScale)
        {
            using (_connectionLostDialog = new WpfUiWindowDialogService())
            using (var viewModel = new ConnectionLostViewModel(errorText, healthStatusService, uiScale, () => Application.Current?.Shutdown()))
            {
                _connectionLostDialog.ShowDialog(ConnectionLostViewResource.Title, viewModel, uiScale, new DialogOptions(450));
            }

            _connectionLostDialog = null;
        }
    }
}
