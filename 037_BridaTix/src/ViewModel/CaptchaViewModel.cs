/*
 * Runs a four-digit code check inside a dialog: a random code is exposed through ConfirmationCode,
 * the typed entry arrives in InsertedCode, and CheckCaptcha compares them. The Ok and Cancel
 * buttons only call delegates the host assigns after construction, so the host decides when to
 * verify and close.
 */
using DevExpress.Mvvm;
using AlleLio.Language;
using System;
using System.Collections.ObjectModel;
using BridaTix.Dialogs;
using BridaTix.Interfaces;

namespace BridaTix.ViewModel
{
    public class CaptchaViewModel : ViewModelBase, IDialogButtons, IMessageBoxCustomContent, IDisposable
    {
        private readonly Random _random = new Random();
        private int _confirmationCode;
        private string _insertedCode;

        private DelegateCommand _confirmCommand;
        private DelegateCommand _cancelCommand;

        public CaptchaViewModel(string title, string description)
        {
            GenerateNewConfirmationCode();
            Title = title;
            Description = description;

            // Reading ConfirmCommand and CancelCommand here creates the cached commands; Ok is the
            // default button and Cancel the cancel button.
            DialogButtons = new ObservableCollection<DialogButton>
            {
                new DialogButton(JalrotorMessageBoxViewResource.Ok, ConfirmCommand, null) { IsDefault = true },
                new DialogButton(JalrotorMessageBoxViewResource.Cancel, CancelCommand, null) { IsCancel = true }
            };
        }

        public DelegateCommand ConfirmCommand => _confirmCommand ??
                                                 (_confirmCommand = new DelegateCommand(Confirm));

        public DelegateCommand CancelCommand => _cancelCommand ??
                                                (_cancelCommand = new DelegateCommand(Cancel));

        /// <summary>
        /// On a mismatch a new code is drawn, so a wrong guess cannot be retried against the old
        /// code.
        /// </summary>
        public bool CheckCaptcha()
        {
            var result = CompareCodes();
            if (!result)
            {
                GenerateNewConfirmationCode();
            }
            return result;
        }

        private void GenerateNewConfirmationCode()
        {
            // The upper bound is exclusive, so codes run from 1000 to 9998.
            ConfirmationCode = _random.Next(1000, 9999);
        }

        private bool CompareCodes()
        {
            // Plain string equality: for code 4821 only "4821" passes; a null entry or surrounding
            // spaces fail.
            return ConfirmationCode.ToString() == InsertedCode;
        }

        /// <summary>
        /// Neither verifies nor closes; checking is left to whatever ConfirmAction does.
        /// </summary>
        private void Confirm()
        {
            ConfirmAction?.Invoke();
        }

        /// <summary>
        /// Notifies the host before requesting the close; an unset delegate is skipped.
        /// </summary>
        private void Cancel()
        {
            CancelAction?.Invoke();
            CloseAction?.Invoke();
        }

        #region Properties

        public int ConfirmationCode
        {
            get => _confirmationCode;
            set
            {
                _confirmationCode = value;
                RaisePropertyChanged(nameof(ConfirmationCode));
            }
        }

        public string InsertedCode
        {
            get => _insertedCode;
            set
            {
                _insertedCode = value;
                RaisePropertyChanged(nameof(InsertedCode));
            }
        }

        public string Title { get; set; }
        public string Description { get; set; }

        #endregion

        #region IMessageBoxCustomContent
        public void Dispose()
        {
            
        }
        #endregion

        #region IDialogButton

        public ObservableCollection<DialogButton> DialogButtons { get; set; }
        public Action ConfirmAction { get; set; }
        public Action CancelAction { get; set; }
        public Action DeclineAction { get; set; }

        public Action CloseAction { get ; set; }

        #endregion
    }
}
