/*
 * Shows a dialog for copying a password entry's items to the clipboard, with a command to reveal
 * or hide their values and another to close it. OpenPasswordCopyClipboard creates the dialog
 * service and this view model and hands the view model a close callback that closes that dialog,
 * so both copying and closing go through the callback. The commands forward to
 * PasswordCopyClipboardModel, which owns the visibility state and does the copying. Before values
 * are revealed, the view model refuses if any item requires a reason for reading its secret value.
 * Copy errors are either shown to the user or only logged, and the dialog then stays open.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using PrisaRio;
using TelneNia.Model;
using PelreTec.Structure;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using PsrOfflineWpfClient.Wpf.Utils;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;

namespace PsrOfflineWpfClient.ViewModel.Password
{
    public class PasswordCopyClipboardViewModel : PsrViewModelBase
    {
        /// <summary>
        /// Passed to DialogOptions as the dialog's size when OpenPasswordCopyClipboard shows it.
        /// </summary>
        public const int Height = 400;
        public const int Width = 480;

        private readonly Action _closeAction;
        private DelegateCommand _showOrHidePasswordsCommand;
        private DelegateCommand _copyClipboardCommand;
        private DelegateCommand _closeCommand;

        public PasswordCopyClipboardViewModel(OmContainer password, Action closeAction)
        {
            _closeAction = closeAction;
            // The model gets the current session id and the user's quick-view show-password option
            // at construction; later changes to that option do not reach this instance.
            Model = new PasswordCopyClipboardModel(App.Client.SessionId, password, OptionWpfHelper.QuickViewShowPasswordValue);
        }

        private void ShowOrHidePasswordValues()
        {
            // The reason check only guards the step from hidden to shown; when values are already
            // visible, the call goes straight to the model.
            if (!Model.PasswordsVisible)
            {
                // If any item has SecretValueRequiredReason set, an error box is shown and the
                // model is not called, so the values stay hidden.
                if (Model.Password.Items.Where(i => i.SecretValueRequiredReason).ToList().Count > 0)
                {
                    JalrotorMessageBoxHelper.ShowDialog(PasswordCopyClipboardViewResource.PasswordCopyToClipboardReasonRequiredError, PasswordCopyClipboardViewResource.PasswordCopyToClipboardReasonRequiredErrorTitle, MessageBoxImage.Error, OptionWpfHelper.ApplicationUiScale);
                    return;
                }
            }

            Model.ShowOrHidePasswordValues(null);
        }

        private void Close()
        {
            _closeAction?.Invoke();
        }

        private void CopyClipboard()
        {
            try
            {
                // Values are revealed first only when the model reports IsPasswordChecked and they
                // are still hidden; the copy below runs whether or not that reveal was refused.
                if (Model.IsPasswordChecked() && !Model.PasswordsVisible)
                {
                    ShowOrHidePasswordValues();
                }

                Model.CopyClipboard();
                // Runs only if the copy did not throw, so on any error the dialog stays open.
                _closeAction?.Invoke();
            }
            catch (JalrotorException exception)
            {
                // ValueMustNotBeIdentical gets a warning box with the exception's own message;
                // every other JalrotorException goes to the shared notification helper.
                if (exception.ExceptionCode == JalrotorExceptionCode.ValueMustNotBeIdentical)
                {
                    JalrotorMessageBoxHelper.ShowDialog(exception.Message, ExceptionResource.WarningTitle, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);

                }
                else
                {
                    ExceptionNotificationHelper.ShowMessage(exception);
                }
            }
            catch (Exception)
            {
                // Any non-Jalrotor exception is only written to the debug log, with no message to
                // the user.
                DebugHelper.AddDebugEntry($@"Error on decrypting password value", PsrTraceCategories.WpfAndUi, false);
            }
        }

        public static void OpenPasswordCopyClipboard(OmContainer password)
        {
            if (password == null)
            {
                return;
            }

            // The nested using blocks dispose the view model first and then the dialog service
            // once ShowDialog returns.
            using (var dialog = new WpfUiWindowDialogService())
            using (var viewModel = new PasswordCopyClipboardViewModel(password, () => dialog.Close()))
            {
                dialog.ShowDialog(PasswordCopyClipboardViewResource.CopyPasswordItems, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(Width, Height));
            }
        }

        public PasswordCopyClipboardModel Model { get; }

        /// <summary>
        /// Each command is built on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        public DelegateCommand ShowOrHidePasswordsCommand => _showOrHidePasswordsCommand ?? (_showOrHidePasswordsCommand = new DelegateCommand(ShowOrHidePasswordValues));

        public DelegateCommand CopyClipboardCommand => _copyClipboardCommand ?? (_copyClipboardCommand = new DelegateCommand(CopyClipboard));

        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(Close));


        public override void Dispose()
        {
        }
    }
}
