/*
 * Acts as the editable view model for one organisation-unit user. It wraps a copy of a
 * JalrotorOrganisationUnitUser and exposes its fields as bindable properties that rerun field
 * validation on every change. It saves through the session's OrganisationUnitHandler. The
 * constructor loads the stored copy, takes a snapshot for Undo and change detection, and
 * subscribes to edit events so a read-only view follows changes published elsewhere.
 * SaveOrganisationUnit picks AddUser or UpdateUser, and both run the static plausibility checks,
 * store the result, take a fresh snapshot and publish an event. Password changes must pass the
 * password policy before they reach the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PsrClientLib;
using QuaveVia.PsrService;
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.BindingObjects;
using PrisaRio;
using JalrotorExceptionLib;
using PsrClientLayer.Handler;
using TorsaRo;

namespace PsrClientLayer.Models
{
    public class OrganisationUnitUserModel : OrganisationUnitModel<JalrotorOrganisationUnitUser>
    {
        #region properties.declaration

        /// <summary>
        /// Snapshot taken by BackupUser after construction, reload, save and undo. Undo restores it
        /// and HasModelChanged compares the live unit against it.
        /// </summary>
        private JalrotorOrganisationUnitUser _originalUser;
        /// <summary>
        /// Parent id captured with the snapshot, so Undo can also move the user back to its former
        /// parent.
        /// </summary>
        private Guid _originalParentId;
        /// <summary>
        /// Callback handed to SaveOrganisationUnit. InheritanceErrorOccurred forwards inheritance
        /// errors to it, and while it is null those errors are dropped.
        /// </summary>
        private Action<Exception> _inheritanceExceptionOccurred;
        /// <summary>
        /// Mail as last loaded, set in the constructor and in Reload. HasMailChanged compares
        /// against it.
        /// </summary>
        private string _oldEmail;
        private string _password;
        private string _confirmPassword;
        private bool _hasToChangePasswordOnNextLogin;

        #endregion

        #region base.members

        /// <summary>
        /// Builds an empty user with no parent, so the model starts as a new, unsaved user.
        /// </summary>
        public OrganisationUnitUserModel() : this(new JalrotorOrganisationUnitUser(), Guid.Empty) { }

        public OrganisationUnitUserModel(JalrotorOrganisationUnitUser organisationUnitUser, Guid parentId) : base(organisationUnitUser, parentId)
        {
            _oldEmail = organisationUnitUser.Mail;
            // Lets OnUserChanged take over edits of the same user that other views publish. With
            // no aggregator, nothing is subscribed.
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorOrganisationUnitUser>(OnUserChanged);
            Password = String.Empty;
            ConfirmPassword = String.Empty;
            // The model edits its own clone, so the caller's instance stays untouched until a
            // save.
            OrganisationUnit = organisationUnitUser == null ? new JalrotorOrganisationUnitUser() : organisationUnitUser.DeepClone();
            // Replaces the clone with the stored version when the user already exists. The
            // snapshot below therefore reflects stored data.
            Reload();
            if (OrganisationUnit.DataTags == null)
            {
                OrganisationUnit.DataTags = new List<JalrotorDataTag>();
            }

            // A user without an id has never been stored, so EditOrganisationUnit is called and
            // the model opens for editing.
            if(OrganisationUnit.Id == Guid.Empty)
            {
                EditOrganisationUnit();
            }

            // The snapshot is taken only after reload and defaults, so Undo returns to exactly
            // this state; CheckPlausi then fills the initial field errors.
            BackupUser();
            CheckPlausi();
        }
        /// <summary>
        /// Kept on the model rather than on the user object. AddUser passes it to the handler
        /// separately, and the checks compare it with ConfirmPassword.
        /// </summary>
        public string Password
        {
            get => _password;
            set => SetProperty(ref _password, value);
        }
        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }
        /// <summary>
        /// Reports false while no unit is loaded.
        /// </summary>
        public override bool IsActiveDirectoryObject => this.OrganisationUnit == null ? false : this.OrganisationUnit.IsActiveDirectoryObject();

        #endregion

        #region specific.members

        /// <summary>
        /// Each name and mail setter writes straight into OrganisationUnit, recomputes all field
        /// errors through CheckPlausi, then raises PropertyChanged. With no unit loaded, the value
        /// is ignored.
        /// </summary>
        public string UserName
        {
            get =>  OrganisationUnit?.UserName;

            set 
            {
                if (OrganisationUnit == null) return;
                OrganisationUnit.UserName = value;
                CheckPlausi();
                OnPropertyChanged();
            }
        }

        public string FirstName
        {
            get => OrganisationUnit?.FirstName;

            set
            {
                if (OrganisationUnit == null) return;
                OrganisationUnit.FirstName = value;
                CheckPlausi();
                OnPropertyChanged();
            }
        }

        public string LastName
        {
            get => OrganisationUnit?.LastName;

            set
            {
                if (OrganisationUnit == null) return;
                OrganisationUnit.LastName = value;
                CheckPlausi();
                OnPropertyChanged();
            }
        }

        public string Mail
        {
            get => OrganisationUnit?.Mail;

            set
            {
                if (OrganisationUnit == null) return;
                OrganisationUnit.Mail = value;
                CheckPlausi();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The getter reads the unit's own flag, while the setter only writes ValidTimeStamp, whose
        /// setter also raises the change notice for this property.
        /// </summary>
        public bool IsDeactivated
        {
            get => OrganisationUnit.IsDeactivated;
            set
            {
                if (value)
                {
                    //user is instantanly deactivated by setting ValidTimeStamp to yesterday (because events are instant)
                    this.ValidTimeStamp = DateTime.Now.AddDays(-1);
                }
                else
                {
                    // Clearing the timestamp removes the deactivation date.
                    this.ValidTimeStamp = null;
                }
            }
        }

        public DateTime? ValidTimeStamp
        {
            get => OrganisationUnit.ValidTimeStamp;
            set
            {
                OrganisationUnit.ValidTimeStamp = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDeactivated));
            }
        }

        public bool HasToChangePasswordOnNextLogin { get => _hasToChangePasswordOnNextLogin; set => SetProperty(ref _hasToChangePasswordOnNextLogin, value); }

        #endregion

        #region methods

        private void BackupUser()
        {
            // Falls back to an empty user, so the snapshot is never null and Undo has something to
            // restore.
            var user = OrganisationUnit ?? new JalrotorOrganisationUnitUser();
            _originalUser = user.Clone();
            _originalParentId = ParentId;
        }

        /// <summary>
        /// Fetches the stored copy by id. The result is true when none is found, when it differs
        /// from the edited unit by !=, or when a password was typed, so a password-only edit still
        /// saves.
        /// </summary>
        private bool HasUserChanged()
        {
            var orgUnitUser = Session?.OrganisationUnitHandler.GetOrganisationUnitUser(this.OrganisationUnit.Id);
            if (orgUnitUser == null) return true;
            return orgUnitUser != this.OrganisationUnit || !String.IsNullOrWhiteSpace(this.Password);
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure throws. For example, an empty LastName
        /// raises LastNameMissing before UserName is looked at. Lengths up to 50 pass and 51 fails.
        /// </summary>
        public static void CheckUserPlausibilities(JalrotorOrganisationUnitUser user, bool isNewUser, string password, string confirmPassword)
        {
            if (user == null)
            {
                throw new JalrotorExceptionPlausibility("The user is invalid!", JalrotorExceptionCode.UserDataReferenceNull);
            }

            if (String.IsNullOrWhiteSpace(user.LastName))
            {
                throw new JalrotorExceptionPlausibility("The last name must not be empty.", JalrotorExceptionCode.LastNameMissing);
            }

            if (String.IsNullOrWhiteSpace(user.UserName))
            {
                throw new JalrotorExceptionPlausibility("The user name must not be empty.", JalrotorExceptionCode.UserNameMissing);
            }

            // FirstName may be null; null?.Length compared with 50 is false, so a missing first
            // name passes.
            if (user.FirstName?.Length > 50)
            {
                throw new JalrotorExceptionPlausibility("The first name must not exceed the length of 50 characters.", JalrotorExceptionCode.FirstNameTooLong);
            }

            // LastName and UserName were proven non-blank above, so their Length is read directly.
            if (user.LastName.Length > 50)
            {
                throw new JalrotorExceptionPlausibility("The last name must not exceed the length of 50 characters.", JalrotorExceptionCode.LastNameTooLong);
            }

            if (user.UserName.Length > 50)
            {
                throw new JalrotorExceptionPlausibility("The user name must not exceed the length of 50 characters.", JalrotorExceptionCode.UserNameTooLong);
            }

            CheckPasswordPlausibilities(user, isNewUser, password, confirmPassword);
        }

        /// <summary>
        /// A new user needs a non-blank password. For an existing user, an empty password passes as
        /// long as it equals the confirmation.
        /// </summary>
        public static void CheckPasswordPlausibilities(JalrotorOrganisationUnitUser user, bool isNewUser, string password, string confirmPassword)
        {
            if (isNewUser && String.IsNullOrWhiteSpace(password))
            {
                throw new JalrotorExceptionPlausibility("The password must not be empty.", JalrotorExceptionCode.PasswordMissing);
            }

            // Plain string comparison: null and String.Empty count as different, and the
            // constructor sets both fields to String.Empty so they start out equal.
            if (password != confirmPassword)
            {
                throw new JalrotorExceptionPlausibility("The password and password confirmation are not equal.", JalrotorExceptionCode.PasswordConfirmMissmatch);
            }

            // A null password passes this length check.
            if (password?.Length > 50)
            {
                throw new JalrotorExceptionPlausibility("The password must not exceed the length of 50 characters.", JalrotorExceptionCode.PasswordTooLong);
            }
        }

        private void AddUser()
        {
            if (OrganisationUnit == null)
            {
                throw new JalrotorExceptionPlausibility("The user is invalid!", JalrotorExceptionCode.UserDataReferenceNull);
            }

            // true applies the new-user rule, so a blank password is rejected here.
            CheckUserPlausibilities(OrganisationUnit, true, Password, ConfirmPassword);

            //check ous
            CheckBasePlausibilities(true);

            // DateTime.FromFileTime(0) is the file-time epoch in local time. Login and
            // password-change dates earlier than that are replaced with the current time before
            // storing.
            if(OrganisationUnit.LastLogin != null && OrganisationUnit.LastLogin < DateTime.FromFileTime(0))
            {
                OrganisationUnit.LastLogin = DateTime.Now;
            }

            if (this.OrganisationUnit.LastPasswordChange < DateTime.FromFileTime(0))
            {
                this.OrganisationUnit.LastPasswordChange = DateTime.Now;
            }

            // The handler returns the stored user, which replaces the model's unit. Without a
            // session the unit becomes null.
            var user = Session?.OrganisationUnitHandler.AddOrganisationUnitUser(OrganisationUnit, Password, ParentId);
            OrganisationUnit = user;
            BackupUser();
            // Runs after the add so the inheritance works on the newly stored unit under its
            // ParentId.
            UseRightTemplate();

            // The add event is published only when the handler returned a user.
            if (user == null) return;
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, user);
        }

        private void UpdateUser()
        {
            if (this.OrganisationUnit == null)
            {
                throw new JalrotorExceptionPlausibility("The user is invalid!", JalrotorExceptionCode.UserDataReferenceNull);
            }

            // false lets an existing user keep its password when both password fields are left
            // empty.
            CheckUserPlausibilities(this.OrganisationUnit, false, Password, ConfirmPassword);

            //check ous
            CheckBasePlausibilities(false);

            if (!HasUserChanged()) return;
            
            if (!HasUserChanged()) return;

            // When an existing user was given a different, non-empty parent, its data is moved
            // before the update is sent.
            if (!this.IsNewOrganisationUnit && _oldParentId != ParentId && ParentId != Guid.Empty)
            {
                MoveDataToSelectedParentOu();
            }

            Session?.OrganisationUnitHandler.UpdateOrganisationUnitUser(OrganisationUnit);
            // Re-reads the stored version so the model holds server state. If nothing comes back,
            // the local unit is kept.
            OrganisationUnit = Session?.OrganisationUnitHandler.GetOrganisationUnitUser(this.OrganisationUnit.Id) ?? OrganisationUnit;
            BackupUser();
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, this.OrganisationUnit);
        }

        private void CheckPlausi()
        {
            // Errors are cleared first and then rebuilt. LastName and UserName each get two checks
            // added under the same property name.
            ClearErrorsForAllProperties();
            AddError(GetErrorForNullOrWhitespace(this.LastName), nameof(LastName));
            AddError(GetErrorForNullOrWhitespace(this.UserName), nameof(UserName));
            AddError(GetErrorForValueExceeds50Chars(this.FirstName), nameof(FirstName));
            AddError(GetErrorForValueExceeds50Chars(this.LastName), nameof(LastName));
            AddError(GetErrorForValueExceeds50Chars(this.UserName), nameof(UserName));
            AddError(GetErrorForInvalidMailAddress(Mail, true), nameof(Mail));
        }

        /// <summary>
        /// The comparison ignores case: "A@X" against "a@x" counts as unchanged.
        /// </summary>
        public bool HasMailChanged()
        {
            var oldEmail = this._oldEmail?.ToLower();
            var newEmail = Mail?.ToLower();

            return oldEmail != newEmail;
        }

        public bool HasModelChanged()
        {
            var user = this.OrganisationUnit;
            // True when the live unit differs by != from the snapshot, or when the bindings report
            // a change.
            return this._originalUser != user || this.HasBindingChanged();
        }

        public override void SaveOrganisationUnit(Action<Exception> inheritanceExceptionOccurred = null)
        {
            // Stored before saving so that inheritance errors raised by UseRightTemplate during
            // AddUser reach the caller.
            _inheritanceExceptionOccurred = inheritanceExceptionOccurred;
            if (this.IsNewOrganisationUnit)
            {
                AddUser();
            }
            else
            {
                UpdateUser();
            }
            // Reached only when the add or update threw nothing; the model then returns to
            // read-only.
            IsReadonly = true;

            OnPropertyChanged(nameof(IsParentOrganisationUnitEnabled));
        }

        public void ChangeCurrentOrganisationUnitUserPassword(string oldPassword, string newPassword, Action<byte[]> updateUserKey)
        {
            // The password category policy validates the new password, and the current session
            // user's name is passed along. Any returned exceptions are thrown together as one
            // aggregate before the handler is called. Without a policy, no check is made.
            var policyModel = new PolicyCategoriesModel();
            var categoryPolicy = policyModel.GetCategoryPolicy(JalrotorPolicyCategory.Password);
            var policyExceptions = categoryPolicy?.IsValidPolicyPassword(newPassword, new List<string>{CurrentSession.User.UserName});
            if (policyExceptions != null && policyExceptions.Count > 0)
            {
                throw new JalrotorAggregateException("Password does not meet the password policy requirements", policyExceptions.ToArray(), JalrotorExceptionCode.PolicyViolation);
            }

            Session?.OrganisationUnitHandler.ChangeCurrentOrganisationUnitUserPassword(oldPassword, newPassword, updateUserKey);
            // After the handler changes the password, the connection refreshes its client keys
            // with the new password.
            Session?.Connection.RefreshClientKeysWithNewPassword();
        }

        /// <summary>
        /// Runs the same policy check, then sets the password of this model's user by id without
        /// needing its old password.
        /// </summary>
        public void ChangeOrganisationUnitUserPassword(string newPassword)
        {
            var policyModel = new PolicyCategoriesModel();
            var categoryPolicy = policyModel.GetCategoryPolicy(JalrotorPolicyCategory.Password);
            var policyExceptions = categoryPolicy?.IsValidPolicyPassword(newPassword, new List<string> { CurrentSession.User.UserName });
            if (policyExceptions != null && policyExceptions.Count > 0)
            {
                throw new JalrotorAggregateException("Password does not meet the password policy requirements", policyExceptions.ToArray(), JalrotorExceptionCode.PolicyViolation);
            }

            Session?.OrganisationUnitHandler.ChangeOrganisationUnitUserPassword(OrganisationUnit.Id, newPassword);
        }

        public void ResetSecondFactor()
        {
            Session?.OrganisationUnitHandler.ResetSecondFactor(OrganisationUnit.Id);
        }

        /// <summary>
        /// WARNING - works only if the organisation unit is new i.e. also the key is new
        /// </summary>
        public void UseRightTemplate()
        {
            // Starts inheritance for the user under ParentId and routes its error events to the
            // callback stored by SaveOrganisationUnit.
            var inheritanceModel = new InheritanceModel(ParentId, JalrotorEntityObjectType.EntityObjectTypeUser, ParentId, Guid.Empty, OrganisationUnit, null);
            inheritanceModel.InheritanceErrorOccurred += InheritanceErrorOccurred;
            inheritanceModel.Start();
        }

        private void InheritanceErrorOccurred(object sender, InheritanceExceptionEventArgs args)
        {
            _inheritanceExceptionOccurred?.Invoke(args.Exception);
        }

        public List<JalrotorDataRight> GetCurrentUserRoleDataRights()
        {
            // Looks the session up by SessionId. For each role, it reads the current user's read
            // data right, and roles without one are skipped.
            var session = HandlerManager.GetSession(SessionId);
            return session.RoleHandler
                .GetRoleList(new ListFilter())
                .Select(role => session.RightHandler.GetLegitimateDataRight(role.Id, CurrentSession.User.Id, Rights.RightRead))
                .Where(right => right != null)
                .ToList();
        }

        public List<JalrotorApplication> GetSamlApplicationsUsedByData()
        {
            // Returns null when there is no session.
            return Session?.ApplicationHandler.GetSamlApplicationsUsedByData(this.OrganisationUnit.Id).ToList();
        }

        #endregion

        #region override methods

        public override void Undo()
        {
            // The snapshot becomes the live unit. The main fields are re-announced, the parent is
            // restored, and a new snapshot is taken from the restored unit.
            if (_originalUser == null) throw new NullReferenceException("Undo not possible because the _originalUser is null!");
            OrganisationUnit = _originalUser;
            OnPropertyChanged(nameof(UserName));
            OnPropertyChanged(nameof(FirstName));
            OnPropertyChanged(nameof(LastName));
            OnPropertyChanged(nameof(IsDeactivated));
            OnPropertyChanged(nameof(ValidTimeStamp));
            ChangeParentId(_originalParentId);
            BackupUser();
            IsReadonly = true;
        }

        /// <summary>
        /// Returns true only for an existing unit with an id that the server still has. A missing
        /// user is replaced by an empty one and false is returned.
        /// </summary>
        public bool Reload()
        {
            if (this.IsNewOrganisationUnit)
            {
                return false;
            }

            if (this.OrganisationUnit != null && this.OrganisationUnit.Id != Guid.Empty)
            {
                var user = Session?.OrganisationUnitHandler.GetOrganisationUnitUser(OrganisationUnit.Id);
                var userFound = user != null;
                user = user ?? new JalrotorOrganisationUnitUser();
                this.OrganisationUnit = user;
                // Resets the mail baseline, so HasMailChanged is measured against the reloaded
                // value.
                this._oldEmail = user.Mail;
                BackupUser();
                if (!userFound)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        public void NotifyTriggerViewClose()
        {
            // Publishes the unit's id, type and trigger flag as an edit event when the view
            // closes.
            var config = new BindingTriggerConfig
            {
                DataId = this.OrganisationUnit.Id,
                ObjectType = JalrotorEntityObjectType.EntityObjectTypeUser,
                HasTrigger = this.OrganisationUnit.HasTrigger
            };
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, config);
        }

        public bool UserCanAddTag()
        {
            try
            {
                // A failed option read is logged as a debug message and treated as "not allowed".
                return this.Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (Exception e)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", e, PsrTraceCategories.Data, EscalationLevels.DebugMessage);
                return false;
            }
        }
        /// <summary>
        /// True when some data right on this unit belongs to one of the current user's key ids and
        /// carries a right key. For example, keys {A, B} match a right whose LegitimateId is B and
        /// whose RightKey is set.
        /// </summary>
        public bool HasRightKey()
        {
            var unitId = this.OrganisationUnit?.Id;
            if (unitId == null) return false;


            var roleIds = CurrentSession.CurrentUserKey.Keys.Select(k => k.Id).ToList();

            var dataRights = Session.RightHandler.GetLegitimateDataRights(unitId.GetValueOrDefault(), false, false);

            return dataRights != null && dataRights.Any(dr => roleIds.Any(id => id == dr.LegitimateId) && dr.RightKey != null);
        }

        private void OnUserChanged(JalrotorOrganisationUnitUser changedUser)
        {
            // Only applies to a stored, read-only user with the same id, so an edit in progress is
            // never overwritten by another view's change.
            if (this.OrganisationUnit == null || changedUser == null || this.IsNewOrganisationUnit || !this.IsReadonly || this.OrganisationUnit.Id != changedUser.Id) return;

            this.OrganisationUnit = changedUser;
        }

        protected override void DisposeOrganisationUnitModel()
        {

        }

        #endregion
    }
}
