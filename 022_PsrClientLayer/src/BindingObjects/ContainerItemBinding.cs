using System;
using System.Collections.ObjectModel;
using JalriZa;
using JalrotorExceptionLib;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one item (field) of a container. PasswordValue holds the plain secret: it is null until
    /// the secret is shown (decrypted) or typed; only a typed secret counts as changed.
    /// </summary>
    public class ContainerItemBinding : PsrBindableBase
    {
        public ContainerItemBinding(SessionId sessionId, JalrotorContainerItem containerItem, Rights? itemRights = null) : base(sessionId)
        {
            ContainerItem = containerItem;
            if (itemRights.HasValue)
            {
                SetItemRights(itemRights.Value.HasFlag(Rights.RightWrite), itemRights.Value.HasFlag(Rights.RightRead));
                UpdateItemRights();
            }
        }

        private JalrotorContainerItem _containerItem;
        public JalrotorContainerItem ContainerItem
        {
            get => _containerItem;
            set => SetProperty(ref _containerItem, value);
        }

        public string Value
        {
            get => ContainerItem.Value;
            set
            {
                ContainerItem.Value = value;
                HasChanged = true;
                OnPropertyChanged();
            }
        }

        public DateTime? ValueDate { get => ContainerItem.ValueDate; set { ContainerItem.ValueDate = value; HasChanged = true; OnPropertyChanged(); } }

        public bool? ValueBool { get => ContainerItem.ValueBool; set { ContainerItem.ValueBool = value; HasChanged = true; OnPropertyChanged(); } }

        public int? ValueInt { get => ContainerItem.ValueInt; set { ContainerItem.ValueInt = value; HasChanged = true; OnPropertyChanged(); } }

        public decimal? ValueDecimal { get => ContainerItem.ValueDecimal; set { ContainerItem.ValueDecimal = value; HasChanged = true; OnPropertyChanged(); } }

        private string _passwordValue;
        public string PasswordValue
        {
            get => _passwordValue;
            set
            {
                IsPasswordValueChanged = true;
                HasChanged = true;
                SetProperty(ref _passwordValue, value);
            }
        }

        public bool IsPasswordValueChanged { get; private set; }

        /// <summary>
        /// The key of a new secret, until its right keys are stored.
        /// </summary>
        public byte[] PrivateKey { get; set; }

        public bool HasChanged { get; set; }

        public bool IsHistoryItem { get; set; }

        public bool IsPasswordItem => ContainerItem.IsPasswordItem();

        public bool IsOtpItem => ContainerItem.IsOtpItem();

        public bool IsEncrypted => ContainerItem.IsEncrypted();

        public bool IsUrlItem => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl;

        public bool IsEmailItem => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemEmail;

        public bool IsPhoneItem => ContainerItem.ContainerItemType == JalrotorContainerItemType.ContainerItemPhone;

        /// <summary>
        /// Fields hidden in the interface are left out of the checks and the display.
        /// </summary>
        public bool IsVisible => !ContainerItem.HideInUi;

        private bool _allowHiddenPasswordEntry;
        public bool AllowHiddenPasswordEntry { get => _allowHiddenPasswordEntry; set => SetProperty(ref _allowHiddenPasswordEntry, value); }

        private bool _showPasswordValue;
        public bool ShowPasswordValue { get => _showPasswordValue; set => SetProperty(ref _showPasswordValue, value); }

        private bool _showPasswordQuality;
        public bool ShowPasswordQuality { get => _showPasswordQuality; set => SetProperty(ref _showPasswordQuality, value); }

        private bool _isReadonly;
        public bool IsReadonly { get => _isReadonly; set => SetProperty(ref _isReadonly, value); }

        public bool CanWrite { get; private set; } = true;

        public bool CanCopy { get; private set; } = true;

        public bool PlausibilityCheckEnabled { get; set; } = true;

        /// <summary>
        /// Null while the field is valid. A stored secret that was not changed is not checked again.
        /// </summary>
        public JalrotorExceptionPlausibilityItem Plausibility
        {
            get
            {
                if (!PlausibilityCheckEnabled || (IsEncrypted && ContainerItem.Id != Guid.Empty && !IsPasswordValueChanged))
                {
                    return null;
                }

                return ContainerItemValidate.CheckContainerItem(new ValidateContainerItem
                {
                    Name = ContainerItem.Name,
                    Description = ContainerItem.Description,
                    Value = IsEncrypted ? PasswordValue : ContainerItem.Value,
                    ValueDate = ContainerItem.ValueDate,
                    ValueBool = ContainerItem.ValueBool,
                    ValueInt = ContainerItem.ValueInt,
                    ValueDecimal = ContainerItem.ValueDecimal,
                    Mandatory = ContainerItem.Mandatory,
                    Position = ContainerItem.Position,
                    MinLength = ContainerItem.MinLength,
                    MaxLength = ContainerItem.MaxLength,
                    AllowedChars = ContainerItem.AllowedChars,
                    Regex = ContainerItem.Regex,
                    ContainerItemType = (ValidateContainerItemType)(int)ContainerItem.ContainerItemType
                }, true);
            }
        }

        /// <summary>
        /// Stores the rights of the current user on the field; <see cref="UpdateItemRights"/> applies them.
        /// </summary>
        public void SetItemRights(bool canWrite, bool canCopy)
        {
            CanWrite = canWrite;
            CanCopy = canCopy;
        }

        public void UpdateItemRights()
        {
            IsReadonly = !CanWrite;
            OnPropertyChanged(nameof(CanWrite));
            OnPropertyChanged(nameof(CanCopy));
        }

        /// <summary>
        /// Showing decrypts a stored secret that is not loaded yet (with the reason for the logbook). Hiding
        /// drops a loaded, unchanged secret unless clearValueOnHide is false.
        /// </summary>
        public void ShowOrHidePasswordValues(bool show, string reason = "", bool clearValueOnHide = true)
        {
            if (show && IsEncrypted && _passwordValue == null && ContainerItem.Id != Guid.Empty)
            {
                _passwordValue = ContainerItem.Decrypt(SessionId, reason);
                OnPropertyChanged(nameof(PasswordValue));
            }
            else if (!show && clearValueOnHide && !IsPasswordValueChanged && _passwordValue != null)
            {
                _passwordValue = null;
                OnPropertyChanged(nameof(PasswordValue));
            }

            ShowPasswordValue = show;
        }
    }
}
