/*
 * Shows warning dialogs for exceptions and keeps references to the dialog windows so they can be
 * closed later. ShowMessage picks the message by exception type. A communication failure gets a
 * fixed localized text, a server-down JalrotorException goes to the server-down path, and any
 * other exception shows its own text. Two static fields hold the last general dialog and the
 * server-down dialog. The close methods clear each one on the UI dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.WindowsUI;
using JalrotorExceptionLib;
using AlleLio;
using AlleLio.Language;
using BridaTix.Helpers;
using PsrOfflineWpfClient.Wpf.Utils;

namespace PsrOfflineWpfClient.Wpf.ExceptionHandling
{
    public static class ExceptionNotificationHelper
    {
        #region private helper

        /// <summary>
        /// Lock object for the server-down path, so that concurrent callers reach the
        /// check-then-act block one at a time.
        /// </summary>
        private static readonly object CheckLockToken = new object();
        private static WinUIDialogWindow _currentDialogWindow;
        private static WinUIDialogWindow _serverDownDialogWindow;

        /// <summary>
        /// The first null check skips the lock when a server-down dialog is already recorded. The
        /// second check repeats it under the lock, because another thread may have set the field
        /// between the two checks.
        /// </summary>
        private static void ShowServerDownMessage(string messageString)
        {
            if (_serverDownDialogWindow != null)
            {
                return;
            }

            lock (CheckLockToken)
            {
                if (_serverDownDialogWindow != null)
                {
                    return;
                }

                // Any open general warning dialog is closed before the server-down path continues.
                ClosePendingDialog();

                Application.Current.Dispatcher.Invoke(() => { _ = _serverDownDialogWindow; });
            }
        }
        #endregion

        public static void ShowMessage(Exception exception)
        {
            var title = ExceptionResource.WarningTitle;

            // The text is computed for every exception but is only shown in the last branch; the
            // server-down branch passes it on.
            var exceptionText = ExceptionHelper.GetExceptionText(exception);

            if (exception is System.ServiceModel.CommunicationException)
            {
                // The returned window is stored so that ClosePendingDialog can close it later.
                // Each new dialog overwrites the previous reference.
                _currentDialogWindow = JalrotorMessageBoxHelper.ShowWithResults(ExceptionResource.CommunicationFailed,
                                                              title,
                                                              MessageBoxImage.Warning, MessageBoxButton.OK, OptionWpfHelper.ApplicationUiScale);
            }
            else if (exception is JalrotorException mtoException && mtoException.ExceptionCode == JalrotorExceptionCode.ConnectionToServerDown)
            {
                ShowServerDownMessage(exceptionText);
            }
            else
            {
                _currentDialogWindow = JalrotorMessageBoxHelper.ShowWithResults(exceptionText,
                                                              title,
                                                              MessageBoxImage.Warning, MessageBoxButton.OK, OptionWpfHelper.ApplicationUiScale);
            }
        }

        /// <summary>
        /// The quick null check avoids a dispatcher round trip. Invoke is synchronous, and Send is
        /// the highest dispatcher priority, so the dialog is closed before this method returns. The
        /// field is checked again on the UI thread because it may have been cleared meanwhile.
        /// </summary>
        private static void ClosePendingDialog()
        {
            if (_currentDialogWindow == null)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_currentDialogWindow == null)
                {
                    return;
                }

                _currentDialogWindow.Close();
                _currentDialogWindow = null;
            }, DispatcherPriority.Send);
        }

        /// <summary>
        /// Mirrors ClosePendingDialog for the server-down window: synchronous Send-priority close
        /// on the UI thread, then the field is cleared so a later server-down message is not
        /// suppressed.
        /// </summary>
        public static void ClosePendingConnectionLostDialog()
        {
            if (_serverDownDialogWindow == null)
            {
                return;
            }

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (_serverDownDialogWindow == null)
                {
                    return;
                }

                _serverDownDialogWindow.Close();
                _serverDownDialogWindow = null;
            }, DispatcherPriority.Send);
        }
    }
}
