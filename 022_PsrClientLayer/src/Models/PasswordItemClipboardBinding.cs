/*
 * Wraps one container item for the copy dialog, adding a checked flag and a display value.
 * Encrypted items show the masked placeholder instead of their content. Every binding starts out
 * checked, so all items are selected for copying by default.
 */
using System;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using QuaveVia.PsrService;
using PsrClientLayer.Models;

namespace PsrClientLayer.Models
{
    public class PasswordItemClipboardBinding : PsrBindableBase
    {
        private JalrotorContainerItem _passwordItem;
        private string _value;
        private bool _isChecked;

        public PasswordItemClipboardBinding(JalrotorContainerItem item)
        {
            // A null item throws immediately; Name reads the item directly and would otherwise
            // fail later.
            PasswordItem = item ?? throw new ArgumentNullException(nameof(item));
            IsChecked = true;
            // Value is set only here, so assigning a different PasswordItem later leaves the old
            // display value in place.
            Value = item.IsEncrypted() ? PasswordCopyClipboardModel.HiddenPassword : item.GetValueAsString();
        }

        public JalrotorContainerItem PasswordItem
        {
            get => _passwordItem;
            set
            {
                _passwordItem = value;
                OnPropertyChanged();
            }
        }

        public string Name => _passwordItem.Name;

        public string Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                _isChecked = value;
                OnPropertyChanged();
            }
        }
    }
}
