/*
 * Backs message-box content that reports an exception. It holds the title, the short and extended
 * error texts and the UI scale, and offers commands to close the box, email the report or copy it.
 * The extended text is shown only in debug mode and only when it is present, yet emailing and
 * copying prefer it whenever it is set. Closing runs the constructor's close action first and then
 * any CloseAction assigned through IMessageBoxCustomContent.
 */
using System;
using System.Windows.Input;
using DevExpress.Mvvm;
using JalrotorClipboardLib;
using AlleLio.Language;
using BridaTix.ExceptionHandling;
using BridaTix.Interfaces;

namespace BridaTix.ViewModel {
    public class ExceptionNotificationViewModel : ViewModelBase, IDisposable, IMessageBoxCustomContent {
        private readonly Action _closeAction;
        private ICommand _closeCommand;
        private ICommand _sendEmailCommand;
        private ICommand _copyExceptionToClipboardCommand;


        public ExceptionNotificationViewModel(Action closeAction, string title, string errorText, double uiScale, string extendedErrorText, bool debug) {
            _closeAction = closeAction;
            Title = title;
            ErrorText = errorText;
            UiScale = uiScale;
            Debug = debug;
            // Debug must be on and extended text must exist; for example, debug=false hides the
            // details even when extended text was passed.
            if (extendedErrorText == null || !debug) {
                ShowExtendedDetails = false;
            } else {
                ShowExtendedDetails = true;
            }

            ExtendedErrorText = extendedErrorText;
        }

        public double UiScale { get; }

        public string ErrorText { get; }

        public bool ShowExtendedDetails { get; }

        public string ExtendedErrorText { get; set; }

        public string Title { get; }

        public bool Debug { get; }

        /// <summary>
        /// Created on first read and reused after that; both actions are null-checked, so either
        /// may be missing.
        /// </summary>
        public ICommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(() => {
                                                                                                 _closeAction?.Invoke();
                                                                                                 CloseAction?.Invoke();
                                                                                             }));

        public ICommand SendEmailCommand => _sendEmailCommand ?? (_sendEmailCommand = new DelegateCommand(SendEmail));

        public ICommand CopyExceptionToClipboardCommand
            => _copyExceptionToClipboardCommand ?? (_copyExceptionToClipboardCommand = new DelegateCommand(CopyExceptionToClipboard));

        private void SendEmail() {
            // ExtendedErrorText wins whenever it is non-null, even when ShowExtendedDetails is
            // false, so the mail can hold more than the dialog shows.
            var errorText = ExtendedErrorText ?? ErrorText;
            ExceptionNotificationHelperBase.SendEmail(JalrotorMessageBoxViewResource.MailSubject,
                JalrotorMessageBoxViewResource.MailBody + Environment.NewLine + Environment.NewLine + Environment.NewLine + errorText);
        }

        private void CopyExceptionToClipboard() {
            // Same preference as SendEmail: the extended text if it is non-null, else the short
            // text.
            ClipboardHelper.CopyToClipboard(ExtendedErrorText ?? ErrorText, false);
        }


        #region Implementation of IDisposable

        public void Dispose() { }
        #endregion


        #region IMessageBoxCustomContent

        public Action ConfirmAction { get; set; }
        public Action CancelAction { get; set; }
        public Action DeclineAction { get; set; }

        public Action CloseAction { get; set; }

        #endregion
    }
}
