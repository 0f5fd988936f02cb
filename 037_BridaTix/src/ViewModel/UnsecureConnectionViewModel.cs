#define ML

namespace BridaTix.ViewModel
{
    using System;
    using System.Windows.Input;
    using DevExpress.Mvvm;
    using Interfaces;
    using JalrotorClipboardLib;
    using JalrotorStringLib;

    /// <summary>
    /// viewmodel for unsecure connection message
    /// </summary>
    public class UnsecureConnectionViewModel : ViewModelBase, IMessageBoxCustomContent
    {
        #region Properties

        #region Private

        /// <summary>
        /// window handle (if this viewmodel is used in a message box)
        /// </summary>
        private nint _windowHandle;

        /// <summary>
        /// string of entered server host
        /// </summary>
        private string _serverHost;

        /// <summary>
        /// string of error message while login
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// public key of certificate of server
        /// </summary>
        private byte[] _certificatePublicKey;

        /// <summary>
        /// string of public key of certificate of server
        /// </summary>
        private string _certificatePublicKeyString;

        /// <summary>
        /// do not ask again
        /// </summary>
        private bool _doNotAskAgain;

        #endregion Private

        #region Public

        /// <summary>
        /// the confirm action
        /// </summary>
        public Action ConfirmAction { get; set; }

        /// <summary>
        /// the cancel action
        /// </summary>
        public Action CancelAction { get; set; }

        /// <summary>
        /// the decline action
        /// </summary>
        public Action DeclineAction { get; set; }

        /// <summary>
        /// the close action
        /// </summary>
        public Action CloseAction { get; set; }

        #endregion Public

        #endregion Properties

        #region Command

        #region Private

        /// <summary>
        /// command for login
        /// </summary>
        private ICommand _doLoginCommand;

        /// <summary>
        /// command for cancel login
        /// </summary>
        private ICommand _cancelLoginCommand;

        /// <summary>
        /// command for copy public key to clipboard
        /// </summary>
        private ICommand _copyPublicKeyCommand;

        #endregion Private

        #region Public

        /// <summary>
        /// gets command for login
        /// </summary>
        public ICommand DoLoginCommand
        {
            get { return _doLoginCommand ?? (_doLoginCommand = new DelegateCommand(DoLogin)); }
        }

        /// <summary>
        /// gets command for cancel login
        /// </summary>
        public ICommand CancelLoginCommand
        {
            get { return _cancelLoginCommand ?? (_cancelLoginCommand = new DelegateCommand(CancelLogin)); }
        }

        /// <summary>
        /// gets command for copy public key to clipboard
        /// </summary>
        public ICommand CopyPublicKeyCommand
        {
            get { return _copyPublicKeyCommand ?? (_copyPublicKeyCommand = new DelegateCommand(CopyPublicKey)); }
        }

        #endregion Public

        #endregion Command

        #region Init

        /// <summary>
        ///     constructor unsecure connection viewmodel
        /// </summary>
        public UnsecureConnectionViewModel(string serverHost,
                                           string errorMessage,
                                           byte[] certificatePublicKey,
                                           nint windowHandle = default)
        {
            // Set first so the hex string shown in the prompt is built from the key before the
            // other properties raise their change notifications.
            CertificatePublicKey = certificatePublicKey;
            _windowHandle = windowHandle;
            ServerHost = serverHost;
            ErrorMessage = errorMessage;
        }

        #endregion Init

        #region Helper methods

        /// <summary>
        /// performs a login
        /// </summary>
        private void DoLogin()
        {
            // Confirm runs before close, so the confirm handler still sees the dialog open. Either
            // action may be unset and is then skipped.
            ConfirmAction?.Invoke();
            CloseAction?.Invoke();
        }

        /// <summary>
        /// cancels the login
        /// </summary>
        private void CancelLogin()
        {
            // Decline runs before close, mirroring DoLogin. The cancel action is never invoked
            // from this command.
            DeclineAction?.Invoke();
            CloseAction?.Invoke();
        }

        /// <summary>
        /// copies the public key to clipboard
        /// </summary>
        private void CopyPublicKey()
        {
            // An empty or null key string leaves the clipboard untouched instead of overwriting it
            // with nothing.
            if (string.IsNullOrWhiteSpace(CertificatePublicKeyString))
                return;

            ClipboardHelper.CopyToClipboard(CertificatePublicKeyString, false);
        }

        #endregion Helper methods

        #region Properties

        #region Public

        /// <summary>
        /// gets or sets serverHost (servername)
        /// </summary>
        public string ServerHost
        {
            get { return _serverHost; }
            // Private setter: the host is fixed at construction and the view can only read it.
            private set { SetProperty(ref _serverHost, value, () => ServerHost); }
        }

        /// <summary>
        /// gets or sets error message
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { SetProperty(ref _errorMessage, value, () => ErrorMessage); }
        }

        /// <summary>
        /// gets or sets certificate public key
        /// </summary>
        public byte[] CertificatePublicKey
        {
            get { return _certificatePublicKey; }
            set
            {
                SetProperty(ref _certificatePublicKey, value, () => CertificatePublicKey);
                // The key text is lower-cased and split into pieces of two characters, then joined
                // with single spaces, so a text of "AB12CD" is shown as "ab 12 cd". It is rebuilt
                // on every set, even when SetProperty finds the value unchanged.
                CertificatePublicKeyString = string.Join(" ", JalrotorStringFunc.SplitText(JalrotorStringFunc.GetText(value).ToLower(), 2));
            }
        }

        /// <summary>
        /// gets or sets certificate public key as string
        /// </summary>
        public string CertificatePublicKeyString
        {
            get { return _certificatePublicKeyString; }
            // Public setter, so a caller can overwrite the formatted text without changing
            // CertificatePublicKey, and the two can then disagree.
            set { SetProperty(ref _certificatePublicKeyString, value, () => CertificatePublicKeyString); }
        }

        /// <summary>
        /// gets or sets do not ask again (not shown at login)
        /// </summary>
        public bool DoNotAskAgain
        {
            get { return _doNotAskAgain; }
            set { SetProperty(ref _doNotAskAgain, value, () => DoNotAskAgain); }
        }

        #endregion Public

        #endregion Properties
    }
}
