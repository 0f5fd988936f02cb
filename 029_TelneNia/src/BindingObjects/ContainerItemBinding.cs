using System;
using System.Windows.Input;
using JalrotorExceptionLib;
using PelreTec.Structure;
using TelneNia.Base;
using TelneNia.Extensions;

namespace TelneNia.BindingObjects
{
    /// <summary>
    /// One field of an edited entry. PasswordValue holds the plain secret: a stored secret is
    /// decrypted on first read, so an unchanged secret is written back as it was.
    /// </summary>
    public class ContainerItemBinding : PsrBindableBase
    {
        private string _passwordValue;
        private bool _passwordValueLoaded;

        public ContainerItemBinding(OmSessionId sessionId, OmContainerItem containerItem) : base(sessionId)
        {
            ContainerItem = containerItem;
        }

        public OmContainerItem ContainerItem { get; }

        public string PasswordValue
        {
            get
            {
                if (!_passwordValueLoaded)
                {
                    _passwordValueLoaded = true;
                    if (ContainerItem.Id != Guid.Empty && !IsNoRightItem)
                    {
                        _passwordValue = ContainerItem.Decrypt(SessionId);
                    }
                }

                return _passwordValue;
            }
            set
            {
                _passwordValueLoaded = true;
                IsPasswordValueChanged = true;
                SetProperty(ref _passwordValue, value);
            }
        }

        public bool IsPasswordValueChanged { get; private set; }

        /// <summary>
        /// The key of a new secret, until it is stored in the data right.
        /// </summary>
        public byte[] PrivateKey { get; set; }

        /// <summary>
        /// The stored (encrypted) value before the last save.
        /// </summary>
        public string PasswordHash { get; set; }

        public bool IsOtpItem => ContainerItem.IsOtpItem();

        public bool IsPasswordItem => ContainerItem.IsPasswordItem();

        public bool IsNoRightItem => ContainerItem.NoPermission;

        /// <summary>
        /// Deleted fields are hidden until the save drops them.
        /// </summary>
        public bool IsVisible => ContainerItem.EntityState != OmEntityWithStringId.EntityStates.Deleted;

        /// <summary>
        /// Null while the field is valid; a mandatory field without a value is not.
        /// </summary>
        public JalrotorExceptionPlausibilityItem Plausibility =>
            ContainerItem.Mandatory && string.IsNullOrEmpty(ContainerItem.IsEncrypted() ? PasswordValue : ContainerItem.GetValueAsString())
                ? new JalrotorExceptionPlausibilityItem(ContainerItem.Name, default) { PlausibilityObjectName = ContainerItem.Name, PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory }
                : null;

        /// <summary>
        /// Copies the plain value; a secret that cannot be read is reported through showInformationMessage
        /// (title, text) and nothing is copied.
        /// </summary>
        public bool CopyToClipboard(OmSessionId sessionId, Action<string, string> showInformationMessage, string reason = "")
        {
            string value;
            try
            {
                value = ContainerItem.IsEncrypted() ? ContainerItem.Decrypt(sessionId, reason) : ContainerItem.GetValueAsString();
            }
            catch (JalrotorException exception)
            {
                showInformationMessage?.Invoke(ContainerItem.Name, AlleLio.ExceptionHelper.GetExceptionText(exception));
                return false;
            }

            var bypassWindowsClipboardHistory = Handler.HandlerManager.GetSession(sessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
            JalrotorClipboardLib.ClipboardHelper.CopyToClipboard(value, bypassWindowsClipboardHistory);
            return true;
        }

        public ICommand EditOtpSecretCommand { get; set; }

        public ICommand NoSecretInfoWindowCommand { get; set; }

        public ICommand SecretExceptionWindowCommand { get; set; }
    }
}
