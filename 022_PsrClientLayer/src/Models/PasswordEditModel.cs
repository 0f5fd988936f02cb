using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using TorsaRo;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Edit model of one password: loads the entry (or a new one from a formular), its rights and
    /// parent unit, shows or hides the secrets, manages the items and saves.
    /// </summary>
    public class PasswordEditModel : PsrEditModelBase
    {
        private readonly Guid _passwordId;
        private readonly Guid _formularId;
        private Guid _initialParentId;
        private Guid _parentId;
        private ContainerBinding _password;
        private bool _isReadonly;
        private bool _isPasswordVisible;
        private bool _userCanWrite;
        private ICommand _editOtpSecretCommand;
        private ICommand _noSecretInfoWindowCommand;
        private ICommand _secretExceptionWindowCommand;

        /// <summary>
        /// With fromFormular the id is the formular a new password is created from.
        /// </summary>
        public PasswordEditModel(SessionId sessionId, Guid id, bool fromFormular) : base(sessionId)
        {
            _passwordId = fromFormular ? Guid.Empty : id;
            _formularId = fromFormular ? id : Guid.Empty;
            IsNewPassword = fromFormular;

            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
        }

        #region Properties

        public ContainerBinding Password
        {
            get => _password;
            private set => SetProperty(ref _password, value);
        }

        public Guid ParentId
        {
            get => _parentId;
            set => SetProperty(ref _parentId, value);
        }

        public bool IsNewPassword { get; private set; }

        /// <summary>
        /// Set by the list when the entry is a copy of the loaded one; saving then stores a duplicate.
        /// </summary>
        public bool Duplicate { get; set; }

        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                SetProperty(ref _isReadonly, value);
                SetItemsReadonly();
            }
        }

        public bool IsPasswordVisible
        {
            get => _isPasswordVisible;
            set => SetProperty(ref _isPasswordVisible, value);
        }

        public bool UserCanWrite => _userCanWrite;

        /// <summary>
        /// Items may be added, removed and moved by writers that are not restrictive users.
        /// </summary>
        public bool CanManageItems => _userCanWrite && !CurrentSession.User.RestrictiveUser;

        public bool OuHasChanged => _initialParentId != ParentId;

        public long LoadingTime { get; private set; }

        public Action DataRightWriteLost { get; set; }

        internal override JalrotorData BaseData { get => Password?.Container; set { } }

        internal override bool IsNewData { get => IsNewPassword; set { } }

        #endregion

        public static string GetDisplayName(JalrotorContainer password)
        {
            return password == null || password.Id == Guid.Empty ? HandlerResource.NoPasswordName : password.DataName();
        }

        public static string GetDisplayHeader(JalrotorContainer password)
        {
            return GetDisplayName(password);
        }

        #region Load

        /// <summary>
        /// Loads the entry anew (a new one from the formular once); with edit false a loaded entry is kept.
        /// The commands are given to the items. False when the entry cannot be read.
        /// </summary>
        public bool Initialize(bool edit, ICommand editOtpSecretCommand, ICommand noSecretInfoWindowCommand, ICommand secretExceptionWindowCommand)
        {
            var stopWatch = Stopwatch.StartNew();
            _editOtpSecretCommand = editOtpSecretCommand;
            _noSecretInfoWindowCommand = noSecretInfoWindowCommand;
            _secretExceptionWindowCommand = secretExceptionWindowCommand;

            if (IsNewPassword)
            {
                if (Password == null)
                {
                    Password = Session.PasswordHandler.InitializeNewPassword(_formularId, true);
                }
            }
            else if (edit || Password == null)
            {
                var container = Session.ContainerHandler.GetContainer(_passwordId);
                if (container == null)
                {
                    return false;
                }
                if (container.DataTags == null)
                {
                    container.DataTags = new List<JalrotorDataTag>();
                }
                Password = new ContainerBinding(SessionId, container, showQuality: true);
                _isPasswordVisible = false;
                ParentId = _initialParentId = GetParentId();
            }

            SetItemCommands();
            stopWatch.Stop();
            LoadingTime = stopWatch.ElapsedMilliseconds;
            return Password?.Container != null;
        }

        public bool LoadRights()
        {
            if (Password?.Container == null)
            {
                return false;
            }

            _userCanWrite = IsNewPassword || Password.Container.CheckRights(SessionId, Rights.RightWrite);
            foreach (var item in Password.ContainerItems)
            {
                // Unsaved items get full rights; items whose rights are unknown keep theirs.
                if (item.ContainerItem.Id == Guid.Empty)
                {
                    item.SetItemRights(true, true);
                    continue;
                }
                var rights = item.ContainerItem.GetRights(SessionId);
                if (rights.HasValue)
                {
                    item.SetItemRights(rights.Value.HasFlag(Rights.RightWrite), rights.Value.HasFlag(Rights.RightExport));
                }
            }
            return true;
        }

        public void LoadRightsFinished()
        {
            OnPropertyChanged(nameof(UserCanWrite));
            OnPropertyChanged(nameof(CanManageItems));
            foreach (var item in Password.ContainerItems)
            {
                item.UpdateItemRights();
            }
            SetItemsReadonly();
        }

        public bool EditTabAfterOpening()
        {
            return Session.OptionHandler.EditTabAfterOpening;
        }

        public void InitializeFinished(Action finished)
        {
            OnPropertyChanged(nameof(Password));
            SetItemsReadonly();
            finished?.Invoke();
        }

        /// <summary>
        /// Reads the seal and protection state of every item; the seal command of an item reports its
        /// seal id (Guid.Empty when unsealed) and item.
        /// </summary>
        public void InitializeItems(Action<Guid, JalrotorContainerItem> sealCommandExecuted)
        {
            if (Password?.ContainerItems == null)
            {
                return;
            }
            foreach (var item in Password.ContainerItems)
            {
                var binding = item;
                binding.CheckSeal(new DevExpress.Mvvm.DelegateCommand(() => sealCommandExecuted?.Invoke(binding.SealId ?? Guid.Empty, binding.ContainerItem)));
                binding.UpdateSealProperties();
                binding.CheckProtected(binding.FormularItemRightsCommand);
                binding.UpdateProtectionProperties();
            }
        }

        public JalrotorContainer GetContainer(Guid id)
        {
            return Session.ContainerHandler.GetContainer(id);
        }

        #endregion

        #region Edit

        public void ChangeReadonlyExecute()
        {
            IsReadonly = !IsReadonly;
        }

        /// <summary>
        /// Drops the changes: the stored entry and its parent are loaded again, in read mode.
        /// </summary>
        public void DiscardChangesExecute()
        {
            IsReadonly = true;
            Initialize(true, _editOtpSecretCommand, _noSecretInfoWindowCommand, _secretExceptionWindowCommand);
            if (LoadRights())
            {
                LoadRightsFinished();
            }
        }

        public ContainerItemBinding AddItem(JalrotorContainerItemType type)
        {
            if (Password?.Container == null)
            {
                return null;
            }

            var item = Session.ContainerHandler.InitContainerItem(type);
            // A clashing name gets one "*" per retry, e.g. "Password" becomes "Password*".
            var name = ContainerItemEditModel.GetNewContainerItemName(type);
            while (Password.ContainerItems.Any(i => i.ContainerItem.Name == name))
            {
                name += "*";
            }
            item.Name = name;
            item.Position = Password.ContainerItems.Count;

            var binding = new ContainerItemBinding(SessionId, item)
            {
                AllowHiddenPasswordEntry = true,
                ShowPasswordValue = IsPasswordVisible,
                ShowPasswordQuality = item.IsPasswordItem()
            };
            Password.ContainerItems.Add(binding);
            SetItemCommands();
            return binding;
        }

        public void RemoveItem(ContainerItemBinding item)
        {
            if (item == null || Password?.ContainerItems == null)
            {
                return;
            }
            Password.ContainerItems.Remove(item);
            SetPositions();
        }

        /// <summary>
        /// Moves the item by delta places (-1 up, 1 down) within the bounds of the list.
        /// </summary>
        public void MoveItem(ContainerItemBinding item, int delta)
        {
            var index = Password?.ContainerItems?.IndexOf(item) ?? -1;
            var newIndex = index + delta;
            if (index < 0 || newIndex < 0 || newIndex >= Password.ContainerItems.Count)
            {
                return;
            }
            Password.ContainerItems.Move(index, newIndex);
            SetPositions();
        }

        /// <summary>
        /// Generates a secret by the item's policy, else by the password category policy.
        /// </summary>
        public void GeneratePassword(ContainerItemBinding item)
        {
            if (item == null)
            {
                return;
            }
            var policy = (item.ContainerItem.PolicyId.HasValue ? Session.PolicyHandler.GetPolicy(item.ContainerItem.PolicyId.Value) : null)
                         ?? Session.PolicyHandler.GetCategoryPolicy(JalrotorPolicyCategory.Password);
            var generator = new PasswordGenerator();
            item.PasswordValue = policy != null
                ? generator.GeneratePolicyPassword(policy, new List<string> { CurrentSession.User.UserName })
                : generator.GeneratePhoneticPassword();
            item.ContainerItem.Quality = generator.CheckPasswordStrength(item.PasswordValue);
        }

        public bool UserCanAddTag()
        {
            try
            {
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Client, EscalationLevels.ErrorMessage);
                return false;
            }
        }

        #endregion

        #region Secrets

        /// <summary>
        /// Toggles between showing and hiding the secrets; showing decrypts them with the reason. On a
        /// failure all are hidden again and the error goes to exceptionOccurred, or is thrown without it.
        /// finished runs afterwards in both cases.
        /// </summary>
        public void ShowOrHidePasswordValues(string reason, Action<Exception> exceptionOccurred, Action finished)
        {
            if (Password?.ContainerItems == null)
            {
                return;
            }
            var show = !IsPasswordVisible;
            try
            {
                foreach (var item in Password.ContainerItems.Where(i => i.IsEncrypted))
                {
                    item.ShowOrHidePasswordValues(show, reason);
                }
                IsPasswordVisible = show;
            }
            catch (Exception ex)
            {
                foreach (var item in Password.ContainerItems.Where(i => i.IsEncrypted))
                {
                    item.ShowOrHidePasswordValues(false);
                }
                IsPasswordVisible = false;
                if (exceptionOccurred == null)
                {
                    throw;
                }
                exceptionOccurred(ex);
            }
            finally
            {
                finished?.Invoke();
            }
        }

        public bool SecretValueRequiresReason()
        {
            return Password?.ContainerItems?.Any(i => i.ContainerItem.SecretValueRequiredReason) == true;
        }

        /// <summary>
        /// True when every password item is decrypted already, so no reason is needed.
        /// </summary>
        public bool CheckIfPasswordItemValuesCached()
        {
            var passwordItems = Password?.ContainerItems?.Where(i => i.IsPasswordItem).ToList();
            return passwordItems != null && passwordItems.Any() && passwordItems.All(i => i.PasswordValue != null);
        }

        public bool IsPasswordItemExisting()
        {
            return Password?.ContainerItems?.Any(i => i.IsPasswordItem) == true;
        }

        public bool ProtectedItemExisting()
        {
            return Password?.Container?.Items?.Any(i => i.IsProtected(SessionId)) == true;
        }

        #endregion

        #region Parent unit

        public bool CheckSelectedParentUnit()
        {
            return ParentId != Guid.Empty;
        }

        /// <summary>
        /// Moves a stored entry whose parent changed to the selected unit.
        /// </summary>
        public void MoveDataToSelectedParentOu()
        {
            if (IsNewPassword || !OuHasChanged || ParentId == Guid.Empty)
            {
                return;
            }
            Session.DataHandler.MoveData(Password.Container.Id, ParentId);
            _initialParentId = ParentId;
        }

        private Guid GetParentId()
        {
            var parents = Session.DataBindingHandler.GetDataBindingByData(_passwordId);
            // The first binding under a unit or a user counts.
            return parents?.FirstOrDefault(binding =>
                binding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup ||
                binding.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser)?.ParentDataId ?? Guid.Empty;
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the entry (a new one under ParentId, a duplicate as a copy of the loaded one). Returns the
        /// plausibility errors, one per line, or an empty string when saved.
        /// </summary>
        public string SavePassword(Action<Exception> inheritanceExceptionOccurred)
        {
            string plausibility = "";
            string policyPlausibility = "";
            var isNew = IsNewPassword;

            var saved = Duplicate
                ? Session.PasswordHandler.DuplicateContainer(Password, _passwordId)
                : Session.PasswordHandler.SavePassword(Password, ref plausibility, ref policyPlausibility, isNew, ParentId,
                    Password.Container.BaseContainerId ?? _formularId, CurrentDataRightTemplates.ToList(), SelectedTemplateGroup?.Id,
                    inheritanceExceptionOccurred);

            var errors = string.Join(Environment.NewLine, new[] { plausibility, policyPlausibility }.Where(e => !string.IsNullOrEmpty(e)));
            if (errors.Length > 0 || saved?.Container == null || saved.Container.Id == Guid.Empty)
            {
                return errors;
            }

            Password = saved;
            IsNewPassword = false;
            Duplicate = false;
            _initialParentId = ParentId;
            if (isNew)
            {
                CurrentSession.Aggregators?.PublishAddEvent(SessionId, Password.Container);
            }
            else
            {
                CurrentSession.Aggregators?.PublishEditEvent(SessionId, Password.Container);
            }
            return "";
        }

        #endregion

        #region Seal and rights

        public DateTime GetLastPasswordChange(JalrotorContainer password)
        {
            return Session.PasswordHandler.GetLastPasswordChange(password.Id);
        }

        public List<JalrotorLogbook> GetPasswordLog(JalrotorContainer password)
        {
            return Session.PasswordHandler.GetPasswordLog(password.Id);
        }

        public List<JalrotorDataRight> GetContainerItemRights(Guid containerItemId)
        {
            return Session.RightHandler.GetLegitimateDataRights(containerItemId)?.ToList();
        }

        public bool CheckIfRightsAreEqual(JalrotorContainer password)
        {
            return Session.ContainerHandler.CheckIfRightsAreEqual(password);
        }

        /// <summary>
        /// Checks the credentials of the entry through its first linked password reset.
        /// </summary>
        public JalrotorCredentialCheck CheckCredentials()
        {
            var reset = PasswordResetHelper.LoadLinkedPasswordResets(SessionId, Password.Container.Id).FirstOrDefault();
            return reset == null ? null : Session.PasswordResetHandler.CheckCredentialsWithReset(Password.Container.Id, reset.Id);
        }

        /// <summary>
        /// Downloads the favicon of the first URL item in the background; saved runs once it is stored.
        /// </summary>
        public void DownloadFavicon(Action saved)
        {
            var url = Password?.ContainerItems?.FirstOrDefault(i => i.IsUrlItem && !string.IsNullOrWhiteSpace(i.ContainerItem.Value))?.ContainerItem.Value;
            if (url == null)
            {
                return;
            }
            if (!url.Contains("://"))
            {
                url = "http://" + url;
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return;
            }
            var dataName = Password.Container.DataName();
            Task.Run(() => Session.DataImageHandler.DownloadFaviconAndSaveToDatabase(uri.Scheme == Uri.UriSchemeHttps, uri.Host, dataName,
                (message, ex) => PsrTrace.ReportMessage(null, message, ex), saved));
        }

        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            if (Password?.Container == null || IsNewPassword || rightBinding.DataId != Password.Container.Id)
            {
                return;
            }

            _userCanWrite = Password.Container.CheckRights(SessionId, Rights.RightWrite);
            OnPropertyChanged(nameof(UserCanWrite));
            OnPropertyChanged(nameof(CanManageItems));
            // Losing write access forces read mode; regaining it does not leave it.
            if (!_userCanWrite)
            {
                IsReadonly = true;
                DataRightWriteLost?.Invoke();
            }
        }

        #endregion

        private void SetItemsReadonly()
        {
            if (Password?.ContainerItems == null)
            {
                return;
            }
            foreach (var item in Password.ContainerItems)
            {
                item.IsReadonly = IsReadonly || !item.CanWrite;
            }
        }

        private void SetItemCommands()
        {
            foreach (var item in Password?.ContainerItems ?? Enumerable.Empty<ContainerItemBinding>())
            {
                item.EditOtpSecretCommand = _editOtpSecretCommand;
                item.NoSecretInfoWindowCommand = _noSecretInfoWindowCommand;
                item.SecretExceptionWindowCommand = _secretExceptionWindowCommand;
            }
        }

        private void SetPositions()
        {
            for (var i = 0; i < Password.ContainerItems.Count; i++)
            {
                Password.ContainerItems[i].ContainerItem.Position = i;
            }
        }
    }
}
