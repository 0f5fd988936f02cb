using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using AlleRo;
using JalriZa;
using JalrotorClipboardLib;
using PsrClientLayer.Utils;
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
                ItemValueChanged?.Invoke();
            }
        }

        /// <summary>
        /// Called after Value was set.
        /// </summary>
        public Action ItemValueChanged { get; set; }

        /// <summary>
        /// A value held back while the fields of an entry are rebuilt, then written to the item.
        /// </summary>
        public string TempValue { get; set; }

        private AddRangeObservableCollection<string> _listItems;
        /// <summary>
        /// The entries of a list field, null while the item has none; each change is written to ContainerItem.ListItems.
        /// </summary>
        public AddRangeObservableCollection<string> ListItems
        {
            get
            {
                if (_listItems == null && ContainerItem.ListItems != null)
                {
                    ListItems = new AddRangeObservableCollection<string>(ContainerItem.ListItems);
                }
                return _listItems;
            }
            set
            {
                _listItems = value;
                ContainerItem.ListItems = value?.ToList();
                if (value != null)
                {
                    value.CollectionChanged += (s, e) => ContainerItem.ListItems = value.ToList();
                }
                OnPropertyChanged();
            }
        }

        private Brush _backgroundBrush;
        /// <summary>
        /// Marks the field, e.g. as changed between two versions; null shows no mark.
        /// </summary>
        public Brush BackgroundBrush { get => _backgroundBrush; set => SetProperty(ref _backgroundBrush, value); }

        private bool _isProtected;
        public bool IsProtected { get => _isProtected; private set => SetProperty(ref _isProtected, value); }

        /// <summary>
        /// Opens the rights of a protected field.
        /// </summary>
        public ICommand ProtectionCommand { get; private set; }

        /// <summary>
        /// Reads whether the secured rights of the current user protect the stored field.
        /// </summary>
        public bool CheckProtected(ICommand rightsCommand)
        {
            ProtectionCommand = rightsCommand;
            IsProtected = ContainerItem.Id != Guid.Empty && ContainerItem.IsProtected(SessionId);
            return IsProtected;
        }

        /// <summary>
        /// Notifies the protection state after <see cref="CheckProtected"/> ran off the UI thread.
        /// </summary>
        public void UpdateProtectionProperties()
        {
            OnPropertyChanged(nameof(IsProtected));
            OnPropertyChanged(nameof(ProtectionCommand));
        }

        /// <summary>
        /// Opens the rights of this item.
        /// </summary>
        public ICommand FormularItemRightsCommand { get; set; }

        /// <summary>
        /// The seal of a sealed stored secret, else null.
        /// </summary>
        public Guid? SealId { get; private set; }

        /// <summary>
        /// Opens the seal handling of this item.
        /// </summary>
        public ICommand SealCommand { get; private set; }

        /// <summary>
        /// The edit view whose item actions (<see cref="Interfaces.IContainerItemMenu"/>) this item's menu runs.
        /// </summary>
        public Interfaces.IContainerItemMenu Menu { get; private set; }

        public bool MenuCanEdit { get; private set; }

        public System.Collections.Generic.List<string> MenuBrowserNames { get; private set; }

        public JalrotorContainer MenuContainer { get; private set; }

        /// <summary>
        /// Sets up the item's menu: its actions, whether the editing entries are offered, the browsers
        /// offered for opening a URL and the owning container.
        /// </summary>
        public void InitMenu(Interfaces.IContainerItemMenu menu, bool canEdit, System.Collections.Generic.List<string> browserNames, JalrotorContainer container)
        {
            Menu = menu;
            MenuCanEdit = canEdit;
            MenuBrowserNames = browserNames;
            MenuContainer = container;
            OnPropertyChanged(nameof(Menu));
        }

        /// <summary>
        /// Reads the seal of the stored secret; <see cref="UpdateSealProperties"/> notifies it.
        /// </summary>
        public bool CheckSeal(ICommand sealCommand)
        {
            SealCommand = sealCommand;
            SealId = IsPasswordItem && ContainerItem.Id != Guid.Empty && ContainerItem.IsSealed(SessionId) ? ContainerItem.GetSealId(SessionId) : null;
            return SealId.HasValue;
        }

        public void UpdateSealProperties()
        {
            OnPropertyChanged(nameof(SealId));
            OnPropertyChanged(nameof(SealCommand));
        }

        /// <summary>
        /// Generates a secret for this item (set on password items).
        /// </summary>
        public ICommand GeneratePasswordCommand { get; set; }

        public ICommand EditOtpSecretCommand { get; set; }

        public ICommand NoSecretInfoWindowCommand { get; set; }

        public ICommand SecretExceptionWindowCommand { get; set; }

        /// <summary>
        /// Copies the plain value (the current code of an OTP field). A sealed secret is copied only once
        /// its seal is open for the current user: a breakable seal is broken if askIfBreakSeal agrees,
        /// otherwise permission is requested or the seal overview shown. A secret that cannot be read is
        /// reported through showInformationMessage (title, text). False when nothing was copied.
        /// </summary>
        public bool CopyToClipboard(SessionId sessionId, Func<bool> askIfBreakSeal, Action<string, string> showInformationMessage,
            Action<Guid> requestSealPermission, Action<Guid> showSealOverview, string reason = "")
        {
            var sealId = ContainerItem.IsSealedAndSealNotBrokenForCurrentUser(sessionId) ? ContainerItem.GetSealId(sessionId) : null;
            if (sealId.HasValue)
            {
                switch (SealUtils.GetSeal(sessionId, sealId.Value)?.GetSealOpenType(sessionId, ContainerItem.Id, CurrentSession.User.Id))
                {
                    case SealOpenType.SealOpenTypeBreak:
                        if (askIfBreakSeal?.Invoke() == true && SealUtils.BreakSeal(sessionId, sealId.Value))
                        {
                            break;
                        }
                        return false;
                    case SealOpenType.SealOpenTypeRequestPermission:
                        requestSealPermission?.Invoke(sealId.Value);
                        return false;
                    default:
                        showSealOverview?.Invoke(sealId.Value);
                        return false;
                }
            }

            string value;
            try
            {
                value = IsEncrypted ? ContainerItem.Decrypt(sessionId, reason) : ContainerItem.GetValueAsString();
                if (IsOtpItem && value != null)
                {
                    value = GoogleAuth.GetOneTimePasswordWithSecretString(value, null).Item1;
                }
            }
            catch (JalrotorException exception)
            {
                showInformationMessage?.Invoke(ContainerItem.Name, AlleLio.ExceptionHelper.GetExceptionText(exception));
                return false;
            }

            var bypassWindowsClipboardHistory = HandlerManager.GetSession(sessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory", false, false, false);
            ClipboardHelper.CopyToClipboard(value, bypassWindowsClipboardHistory);
            return true;
        }

        /// <summary>
        /// Notifies all value properties, e.g. after the list entry they showed was removed.
        /// </summary>
        public void UpdateValueProperties()
        {
            OnPropertyChanged(nameof(Value));
            OnPropertyChanged(nameof(ValueDate));
            OnPropertyChanged(nameof(ValueBool));
            OnPropertyChanged(nameof(ValueInt));
            OnPropertyChanged(nameof(ValueDecimal));
            OnPropertyChanged(nameof(PasswordValue));
        }

        /// <summary>
        /// Takes the type, list and values anew from the item, after they were set on the item directly.
        /// </summary>
        public void InitTypeFields()
        {
            _listItems = null;
            OnPropertyChanged(string.Empty);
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

        /// <summary>
        /// Opens the document of a history version (set on its size field).
        /// </summary>
        public DevExpress.Mvvm.ICommand<ContainerItemBinding> OpenHistoryDocumentCommand { get; set; }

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
