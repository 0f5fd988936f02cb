using PelreTec.Structure;
using TelneNia.Base;
using TelneNia.Extensions;

namespace TelneNia.Model
{
    /// <summary>
    /// One selectable row in the copy view; every item starts checked. Encrypted values show the
    /// mask until they are shown.
    /// </summary>
    public class PasswordItemClipboardBinding : PsrBindableBase
    {
        private string _value;
        private bool _isChecked = true;

        public PasswordItemClipboardBinding(OmSessionId sessionId, OmContainerItem item, bool showPassword) : base(sessionId)
        {
            PasswordItem = item;
            _value = item.IsEncrypted() ? PasswordCopyClipboardModel.HiddenPassword : item.GetValueAsString();
            if (showPassword)
            {
                ShowOrHidePasswordValue(true, null);
            }
        }

        public OmContainerItem PasswordItem { get; }

        public string Name => PasswordItem.Name;

        public string Value { get => _value; set => SetProperty(ref _value, value); }

        public bool IsChecked { get => _isChecked; set => SetProperty(ref _isChecked, value); }

        public void ShowOrHidePasswordValue(bool visible, string reason)
        {
            if (PasswordItem.IsEncrypted())
            {
                Value = visible ? PasswordItem.Decrypt(SessionId, reason ?? "") : PasswordCopyClipboardModel.HiddenPassword;
            }
        }
    }
}
