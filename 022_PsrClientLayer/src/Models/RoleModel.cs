/*
 * Edits a single JalrotorRole. The model holds the working role and a clone taken by BackupRole
 * after construction, save, change, reload and undo, and re-validates the name into the error list
 * on each RoleName change. SaveRole either adds or updates through the session's role handler
 * depending on IsNewRole, publishes an add or edit event through the aggregators and returns the
 * model to read-only. The constructor subscribes to role edit events, which a read-only, already
 * saved model adopts when the id matches, and to data right changes, where losing write access
 * invokes DataRightWriteLost. The virtual wrappers around handler calls can be overridden.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JalrotorExceptionLib;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Base;
using PrisaRio;
using QuaveVia.PsrService;

#endregion

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Low-level class for creating a role
    /// </summary>
    public class RoleModel : PsrModelBase
    {
        #region Fields

        /// <summary>
        /// Clone of the last saved, loaded or reloaded state; Undo restores it.
        /// </summary>
        private JalrotorRole _originalRole;
        private JalrotorRole _role;
        /// <summary>
        /// Last profile name found by ActiveDirectoryProfileName, returned again when a later
        /// lookup finds no profile.
        /// </summary>
        private string _activeDirectoryName;
        private bool _isReadonly;
        private bool _isNewRole;
        private bool _userCanEdit;

        #endregion

        #region Constructors

        public RoleModel() : this(true, new JalrotorRole())
        {
            // Set on the field directly, so no IsNewRole change notification is raised here.
            _isNewRole = true;
        }

        [ExcludeFromCodeCoverage]
        public RoleModel(SessionId sessionId, Guid roleId) : this(false, GetRole(sessionId, roleId))
        {
        }

        public RoleModel(bool isNewRole, JalrotorRole role)
        {
            // Handlers are subscribed before Role is assigned, so they can run for this instance
            // as soon as events arrive.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorRole>(OnRoleChanged);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);

            // A null role is replaced by a new empty role, and a null DataTags list is replaced
            // before the backup clone is taken.
            Role = role ?? new JalrotorRole();
            IsNewRole = isNewRole;

            if (Role.DataTags == null)
            {
                Role.DataTags = new List<JalrotorDataTag>();
            }

            // A role with a non-empty id starts read-only and must be switched with EditRole; a
            // new role with an empty id starts editable.
            IsReadonly = Role.Id != Guid.Empty;
            BackupRole();
            CheckPlausi();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The role of the model
        /// </summary>
        public JalrotorRole Role
        {
            get { return _role; }
            set
            {
                // RoleName and ValidTimeStamp read through Role, so they are notified too; if the
                // master key check throws, the exception is logged and IsMasterKeyRole keeps its
                // previous value, while a null role sets it to false.
                SetProperty(ref _role, value, nameof(Role));
                OnPropertyChanged(nameof(RoleName));
                OnPropertyChanged(nameof(ValidTimeStamp));
                try
                {
                    IsMasterKeyRole = value != null && IsActiveDirectoryJalrotorRoleInMasterKeyMode(value);
                }
                catch (Exception ex)
                {
                    PsrTrace.ReportMessage(null, "Exception on RoleModel SetRole", ex,
                        PsrTraceCategories.WpfAndUi);
                }
            }
        }

        /// <summary>
        /// The Active Directory Profile changes automatically to the correct value if you set the Role.
        /// </summary>
        public string ActiveDirectoryProfileName
        {
            get
            {
                // The profile is looked up on every read.
                var profile = GetAdProfile();
                if (profile != null) _activeDirectoryName = profile.Name;

                return _activeDirectoryName;
            }
        }

        public DateTime? ValidTimeStamp => Role.ValidTimeStamp;

        /// <summary>
        /// Flag that is set whenever the role of the model is set.
        /// </summary>
        public bool IsMasterKeyRole { get; private set; }

        /// <summary>
        /// Controls whether the model can be edited or is in readonly mode
        /// </summary>
        public bool IsReadonly
        {
            get { return _isReadonly; }
            private set
            {
                _isReadonly = value;
                OnPropertyChanged(nameof(IsReadonly));
            }
        }

        /// <summary>
        /// Is set when user creates a new Role
        /// </summary>
        public bool IsNewRole
        {
            get { return _isNewRole; }
            private set { SetProperty(ref _isNewRole, value, nameof(IsNewRole)); }
        }

        /// <summary>
        /// The name of the role
        /// </summary>
        public string RoleName
        {
            get { return Role.RoleName; }
            set
            {
                if (Role == null)
                    return;
                // Validation runs on every assignment, so the error list follows each edit.
                Role.RoleName = value;
                CheckPlausi();
                OnPropertyChanged(nameof(RoleName));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user can edit].
        /// </summary>
        public bool UserCanEdit
        {
            get { return _userCanEdit; }
            set { SetProperty(ref _userCanEdit, value, nameof(UserCanEdit)); }
        }

        public Action DataRightWriteLost { get; set; }
        #endregion

        #region Methods


        public void CheckRights()
        {
            var id = Role.Id;
            // A role with an empty id is always editable; otherwise write access is checked for
            // this session.
            UserCanEdit = id == Guid.Empty || Role.CheckRights(SessionId, Rights.RightWrite);
        }

        [ExcludeFromCodeCoverage]
        public bool UserCanAddTag()
        {
            try
            {
                // Any exception while reading the option is logged and treated as false.
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null,
                    "Exception on UserCanAddTag", ex,
                    PsrTraceCategories.WpfAndUi);
                return false;
            }
        }

        /// <summary>
        /// Gets the role with the specified id.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="roleId">the role id</param>
        [ExcludeFromCodeCoverage]
        public static JalrotorRole GetRole(SessionId sessionId, Guid roleId)
        {
            // Returns null when no session exists for the given id.
            return HandlerManager.GetSession(sessionId)?.RoleHandler.GetRole(roleId) ?? null;
        }

        /// <summary>
        /// Gets the roles of the user.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="userId">the user id</param>
        [ExcludeFromCodeCoverage]
        public static IList<JalrotorRole> GetUserRoles(SessionId sessionId, Guid userId)
        {
            return HandlerManager.GetSession(sessionId)?.RoleHandler.GetUserRoles(userId) ?? null;
        }

        /// <summary>
        /// Gets the users in a role.
        /// </summary>
        /// <param name="sessionId">the session id</param>
        /// <param name="roleId">the role id</param>
        [ExcludeFromCodeCoverage]
        public static List<JalrotorOrganisationUnitUser> GetUsersInRole(SessionId sessionId, Guid roleId)
        {
            return HandlerManager.GetSession(sessionId)?.RoleHandler.GetUsersInRole(roleId) ?? null;
        }

        [ExcludeFromCodeCoverage]
        public virtual bool IsActiveDirectoryJalrotorRoleInMasterKeyMode(JalrotorRole role)
        {
            return Session?.RoleHandler.IsActiveDirectoryJalrotorRoleInMasterKeyMode(role) ?? false;
        }

        [ExcludeFromCodeCoverage]
        public virtual JalrotorRole AddRoleCall(JalrotorRole role)
        {
            return Session?.RoleHandler.AddRole(role);
        }

        [ExcludeFromCodeCoverage]
        public virtual void UpdateRoleCall(JalrotorRole role)
        {
            Session.RoleHandler.UpdateRole(role);
        }

        [ExcludeFromCodeCoverage]
        public virtual JalrotorRole GetRole(Guid id)
        {
            return Session.RoleHandler.GetRole(id);
        }

        #endregion

        #region private Methods

        private void CheckPlausi()
        {
            // All errors are cleared first, then name errors are re-added: an empty or whitespace
            // name fails the first check, and a 257-character name fails the length check while
            // 256 passes.
            ClearErrorsForAllProperties();

            AddError(GetErrorForNullOrWhitespace(RoleName), nameof(RoleName));
            AddError(GetErrorForValueIsTooLong(RoleName, 256), nameof(RoleName));
        }

        private void BackupRole()
        {
            _originalRole = Role.Clone();
        }

        private bool HasRoleChanged()
        {
            if (Role == null)
                return false;

            // A role missing from the cache counts as changed; otherwise the cached role is
            // compared with the working role using the != operator of JalrotorRole.
            var currentRole = GetRole(Role.Id);

            if (currentRole == null) return true;

            return currentRole != Role;
        }

        public static void CheckRolePlausibilities(JalrotorRole role)
        {
            // Throws for a null role, for an empty or whitespace name, and for names longer than
            // 256 characters: 256 passes, 257 throws.
            if (role == null) throw new NullReferenceException("The Role must not be null!");

            if (string.IsNullOrWhiteSpace(role.RoleName))
                throw new JalrotorExceptionPlausibility("The role name must not be empty.",
                    JalrotorExceptionCode.RoleErrorCodesEmpty);

            if (role.RoleName != null && role.RoleName.Length > 256)
                throw new JalrotorExceptionPlausibility(
                    "The rolename must not exceed the length of 255 characters.",
                    JalrotorExceptionCode.RoleErrorCodePropertyLength);
        }

        private void AddRole()
        {
            // Validation throws before any server call, so an invalid role is never sent.
            CheckRolePlausibilities(Role);

            // Role is replaced by the role the handler returns, and the add event is published
            // only when that result is non-null.
            Role = AddRoleCall(Role);
            BackupRole();

            IsNewRole = false;
            if (Role == null)
                return;
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, Role);
        }

        private void UpdateRole()
        {
            if (Role == null)
                return;

            CheckRolePlausibilities(Role);

            // When the cached role equals the working role, nothing is sent, no backup is taken
            // and no edit event is published.
            if (!HasRoleChanged()) return;

            UpdateRoleCall(Role);
            BackupRole();

            if (Role == null)
                return;
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, Role);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Checks, if a role is still in the local data cache.
        /// </summary>
        public bool DataAvailable()
        {
            // A new role with an empty id counts as available without a cache lookup.
            return Role.Id == Guid.Empty || GetRole(Role.Id) != null;
        }

        /// <summary>
        /// Saves the Role
        /// </summary>
        public void SaveRole()
        {
            if (IsNewRole)
                AddRole();
            else
                UpdateRole();

            // Reached only when the add or update did not throw, so a failed validation leaves the
            // model editable.
            IsReadonly = true;
        }

        public void ChangeRole(JalrotorRole newRole)
        {
            if (newRole == null) return;
            Role = newRole;
            BackupRole();
        }

        /// <summary>
        /// Undoes all changes and restores the backed up Role
        /// </summary>
        public void Undo()
        {
            if (_originalRole == null)
                throw new NullReferenceException("Undo not possible because the original Role is null!");
            // Role becomes the backup object itself; the following BackupRole takes a fresh clone
            // so the working role and backup are separate objects again.
            Role = _originalRole;
            OnPropertyChanged(nameof(RoleName));
            BackupRole();
            IsReadonly = true;
        }

        /// <summary>
        /// Brings the Role to the state of the server (if still in cache).
        /// </summary>
        /// <returns>Returns true if reloading was possible.</returns>
        public bool Reload()
        {
            // Reads the cached role for the current id; when none is found the working role and
            // backup stay unchanged.
            var currentRole = GetRole(Role.Id);

            // return false if reloading not possible
            if (currentRole == null) return false;

            Role = currentRole;
            BackupRole();

            return true;
        }

        /// <summary>
        /// Lets the model be changed and saved
        /// </summary>
        public void EditRole()
        {
            IsReadonly = false;
        }

        [ExcludeFromCodeCoverage]
        public void NotifyTriggerViewClose()
        {
            // Publishes the role's current trigger state as an edit event of a
            // BindingTriggerConfig.
            var triggerBinding = new BindingTriggerConfig
            {
                DataId = Role.Id,
                ObjectType = AlleRo.JalrotorEntityObjectType.EntityObjectTypeRole,
                HasTrigger = Role.HasTrigger
            };
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, triggerBinding);
        }
        #endregion

        #region Event Handling

        [ExcludeFromCodeCoverage]
        private void OnRoleChanged(JalrotorRole changedRole)
        {
            if (Role == null)
                return;

            if (changedRole == null)
                return;

            // Remote edits are ignored for an unsaved new role and while the model is editable, so
            // local changes in progress are not overwritten.
            if (IsNewRole == true)
                return;
            if (IsReadonly == false)
                return;
            if (Role.Id != changedRole.Id)
                return;

            Role = changedRole;
            BackupRole();
        }

        [ExcludeFromCodeCoverage]
        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            // Only events for this role's id recheck rights; the callback fires each time such an
            // event leaves UserCanEdit false, not only on the first loss.
            if (Role.Id != rightBinding.DataId) return;
            CheckRights();

            if (UserCanEdit) return;

            DataRightWriteLost?.Invoke();
        }


        [ExcludeFromCodeCoverage]
        public virtual JalrotorActiveDirectoryProfile GetAdProfile()
        {
            // A role without a profile id uses the default Guid as key; when the dictionary has no
            // entry for the key, TryGetValue leaves ad null and null is returned.
            SingletonActiveDirectoryProfilesList.GetInstance(SessionId).ActiveDirectoryProfiles.TryGetValue(
                Role.ActiveDirectoryProfileId.GetValueOrDefault(), out var ad);
            return ad;
        }

        #endregion
    }
}
