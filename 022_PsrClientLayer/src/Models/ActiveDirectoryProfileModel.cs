/*
 * Holds one Active Directory profile for viewing and editing. It keeps the working profile next to
 * a cloned snapshot, taken at load and again after each save or undo, and compares the two to
 * decide whether an update is sent. Callers unlock editing with EditProfile, validate with
 * CheckProfilePlausibilities, and then call SaveProfile. SaveProfile turns the typed password and
 * RADIUS secret into bytes, adds or updates the profile through the session's handler, clears
 * those secrets and takes a new snapshot. Edit events from the aggregator replace the profile only
 * while it is an existing profile shown read-only.
 */
using System.Linq;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PrisaRio;
using QuaveVia.PsrService;
using JalrotorExceptionLib;
using JalrotorStringLib;

namespace PsrClientLayer.Models
{
    public class ActiveDirectoryProfileModel : PsrModelBase
    {
        /// <summary>
        /// Snapshot used by HasProfileChanged, AreAdditionalLegitimatesChanged, ChangeMasterKeyUser
        /// and Undo. It is null only if Profile was null when the snapshot was taken.
        /// </summary>
        private JalrotorActiveDirectoryProfile _originalProfile;
        private JalrotorActiveDirectoryProfile _profile;
        /// <summary>
        /// Plain-text input kept apart from Profile.UserPassword. It is turned into bytes only in
        /// SaveProfile and CheckActiveDirectoryConnection, and blank input leaves the stored bytes
        /// untouched.
        /// </summary>
        private string _userPassword;
        private string _radiusSecret;
        private bool _isReadonly;
        private bool _userCanEdit;
        private bool _isMasterKeyUserChanged;

        public ActiveDirectoryProfileModel() : this(new JalrotorActiveDirectoryProfile()) { }

        /// <summary>
        /// The profile is resolved in order: the given profile, then a server lookup by profileId,
        /// then a new empty profile. An empty profileId skips the lookup. The snapshot is taken
        /// before the RADIUS defaults are filled in. For example, a stored auth port of 0 becomes
        /// 1812 while the snapshot keeps 0, so HasProfileChanged then reports a change.
        /// </summary>
        public ActiveDirectoryProfileModel(JalrotorActiveDirectoryProfile profile, System.Guid profileId = new System.Guid())
        {
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorActiveDirectoryProfile>(OnActiveDirectoryProfileChanged);

            Profile = profile ?? GetActiveDirectoryProfile(profileId) ?? new JalrotorActiveDirectoryProfile();

            // A profile with a server Id opens read-only, and a new profile opens editable.
            IsReadonly = Profile.Id != System.Guid.Empty;
            UserPassword = string.Empty;
            RadiusSecret = string.Empty;

            BackupProfile();

            if (Profile.RadiusAuthPort < 1) Profile.RadiusAuthPort = 1812;
            if (Profile.RadiusAcctPort < 1) Profile.RadiusAcctPort = 1813;
            if (Profile.RadiusTimeout < 1) Profile.RadiusTimeout = 3000;

            // A new profile can always be edited. An existing one needs the write right for this
            // session.
            UserCanEdit = Profile.Id == System.Guid.Empty || Profile.CheckRights(SessionId, Rights.RightWrite);
        }

        public JalrotorActiveDirectoryProfile Profile
        {
            get => _profile;
            private set => SetProperty(ref _profile, value);
        }

        public string UserPassword
        {
            get => _userPassword;
            set => SetProperty(ref _userPassword, value);
        }

        public string RadiusSecret
        {
            get => _radiusSecret;
            set => SetProperty(ref _radiusSecret, value);
        }

        public bool IsReadonly
        {
            get => _isReadonly;
            private set => SetProperty(ref _isReadonly, value);
        }

        /// <summary>
        /// An empty Id means the profile has not yet been added on the server.
        /// </summary>
        public bool IsNewProfile => Profile?.Id == System.Guid.Empty;

        public bool UserCanEdit
        {
            get => _userCanEdit;
            private set => SetProperty(ref _userCanEdit, value);
        }

        public bool IsMasterKeyUserChanged
        {
            get => _isMasterKeyUserChanged;
            private set => SetProperty(ref _isMasterKeyUserChanged, value);
        }

        /// <summary>
        /// With no original list, only a non-empty current list counts as a change, so null to an
        /// empty list gives false. Otherwise entries are matched by DataId and EntityObjectType,
        /// after a count check.
        /// </summary>
        public bool AreAdditionalLegitimatesChanged()
        {
            return _originalProfile.MasterKeyAdditionalLegitimates == null
                ? Profile.MasterKeyAdditionalLegitimates != null && Profile.MasterKeyAdditionalLegitimates.Count > 0
                : Profile.MasterKeyAdditionalLegitimates == null ||
                  Profile.MasterKeyAdditionalLegitimates.Count != _originalProfile.MasterKeyAdditionalLegitimates.Count
                  || Profile.MasterKeyAdditionalLegitimates
                      .Any(legitimate => !_originalProfile.MasterKeyAdditionalLegitimates.Any(l =>
                          l.DataId == legitimate.DataId && l.EntityObjectType == legitimate.EntityObjectType));
        }

        public string GetServerKeyName()
        {
            // A name is looked up only in master key mode with a server key set, and null is
            // returned otherwise or when the key is not found.
            if (!Profile.MasterKeyModus || !Profile.ServerKeyId.HasValue) return null;

            var foundKey = Session?.ServerKeyHandler.GetServerKey(Profile.ServerKeyId.Value);
            return foundKey?.Name;
        }

        private void BackupProfile()
        {
            _originalProfile = Profile?.Clone();
        }

        /// <summary>
        /// A new profile always counts as changed. Otherwise each listed member is compared with
        /// the snapshot using != or ReferenceEquals. The additional legitimates list is not part of
        /// this check.
        /// </summary>
        private bool HasProfileChanged()
        {
            return IsNewProfile ||
                   (Profile.DirectSearch != _originalProfile.DirectSearch ||
                    Profile.MasterKeyModus != _originalProfile.MasterKeyModus || Profile.UseSsl != _originalProfile.UseSsl ||
                    Profile.Name != _originalProfile.Name ||
                    Profile.CnFilter != _originalProfile.CnFilter ||
                    Profile.Description != _originalProfile.Description ||
                    Profile.UserDomain != _originalProfile.UserDomain || Profile.UserName != _originalProfile.UserName ||
                    Profile.RadiusTimeout != _originalProfile.RadiusTimeout ||
                    Profile.MasterKeyUser != _originalProfile.MasterKeyUser ||
                    Profile.MasterKeyUserId != _originalProfile.MasterKeyUserId ||
                    Profile.UserPassword != _originalProfile.UserPassword ||
                    !ReferenceEquals(Profile.DataTags, _originalProfile.DataTags) ||
                    Profile.AdditionalUserDomains != _originalProfile.AdditionalUserDomains ||
                    Profile.RadiusHost != _originalProfile.RadiusHost ||
                    Profile.RadiusSecret != _originalProfile.RadiusSecret ||
                    Profile.RadiusAuthPort != _originalProfile.RadiusAuthPort ||
                    Profile.RadiusAcctPort != _originalProfile.RadiusAcctPort);
        }

        /// <summary>
        /// The rules are checked in a fixed order and the first failure throws. A password is
        /// required only for new profiles, because SaveProfile keeps the stored password when
        /// UserPassword is blank.
        /// </summary>
        public void CheckProfilePlausibilities()
        {
            if (string.IsNullOrWhiteSpace(Profile.Name))
            {
                throw new JalrotorException("The profile must have a name.", JalrotorExceptionCode.PlausibilityNameNotGiven);
            }

            if (Profile.MasterKeyModus)
            {
                if (!Profile.MasterKeyUserId.HasValue)
                {
                    throw new JalrotorException("In Masterkeymode the profile must have a masterkey user(id).",
                        JalrotorExceptionCode.ActiveDirectoryProfileNoMasterKeyUser);
                }
            }

            if (string.IsNullOrWhiteSpace(Profile.UserDomain))
            {
                throw new JalrotorException("The profile must have a userdomain.",
                    JalrotorExceptionCode.ActiveDirectoryProfileNoDomain);
            }

            if (string.IsNullOrWhiteSpace(Profile.UserName))
            {
                throw new JalrotorException("The profile must have a username.",
                    JalrotorExceptionCode.ActiveDirectoryProfileNoUserName);
            }

            if (IsNewProfile && string.IsNullOrWhiteSpace(UserPassword))
            {
                throw new JalrotorException("The profile must have a userpassword.",
                    JalrotorExceptionCode.ActiveDirectoryProfileNoUserPassword);
            }
        }

        private void AddProfile()
        {
            if (Profile == null) return;

            // The add right is checked through the option handler before any server call is made.
            if (!Session.OptionHandler.GetBoolOption("UserRightOptionCanAddActiveDirectoryProfiles", true, true, false))
            {
                throw new JalrotorExceptionRight(@"AddProfile: Insufficient right",
                    JalrotorExceptionCode.InsufficientRights);
            }

            // Profile is replaced by the server's returned profile. The secrets are cleared before
            // the snapshot, so neither the profile nor the snapshot keeps the secret bytes
            // afterwards.
            Profile = Session?.ActiveDirectoryHandler.AddActiveDirectoryProfile(Profile);
            Profile.UserPassword = null;
            Profile.RadiusSecret = null;

            BackupProfile();

            CurrentSession.Aggregators?.PublishAddEvent(SessionId, Profile);
        }

        private void UpdateProfile()
        {
            if (Profile == null) return;

            // When nothing differs from the snapshot, there is no server call, no new snapshot and
            // no edit event.
            if (!HasProfileChanged()) return;

            Session?.ActiveDirectoryHandler.UpdateActiveDirectoryProfile(Profile);
            Profile.UserPassword = null;
            Profile.RadiusSecret = null;

            BackupProfile();

            CurrentSession.Aggregators?.PublishEditEvent(SessionId, Profile);
        }

        private JalrotorActiveDirectoryProfile GetActiveDirectoryProfile(System.Guid profileId)
        {
            if (profileId == System.Guid.Empty) return null;

            var profileFilter = new ListFilter
            {
                DataId = profileId
            };
            // The lookup filters by DataId and takes the first match, or null if there is none.
            return Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(profileFilter)?.FirstOrDefault() ??
                   null;
        }

        /// <summary>
        /// The snapshot is not refreshed here, so later comparisons are made against the previously
        /// loaded profile.
        /// </summary>
        public void ChangeProfile(JalrotorActiveDirectoryProfile newProfile)
        {
            Profile = newProfile;
        }

        public bool DataAvailable()
        {
            return Profile != null;
        }

        public void SaveProfile()
        {
            // Blank fields leave the existing bytes in place, so an update can keep the stored
            // secrets.
            if (!string.IsNullOrWhiteSpace(UserPassword)) Profile.UserPassword = JalrotorStringFunc.GetBytes(UserPassword);
            if (!string.IsNullOrWhiteSpace(RadiusSecret)) Profile.RadiusSecret = JalrotorStringFunc.GetBytes(RadiusSecret);

            if (IsNewProfile)
            {
                AddProfile();
            }
            else
            {
                UpdateProfile();
            }

            // The model becomes read-only even when UpdateProfile skipped an unchanged profile.
            IsReadonly = true;
        }

        public void Undo()
        {
            // Undo throws when there is no snapshot to restore.
            if (_originalProfile == null)
                throw new System.NullReferenceException("Undo not possible because the original Profile is null!");

            // After the restore, the snapshot is cloned again so that further edits do not change
            // it.
            Profile = _originalProfile;
            BackupProfile();
            IsReadonly = true;
        }

        public void EditProfile()
        {
            IsReadonly = false;
        }

        public bool HasModelChanged()
        {
            // This uses the profile type's != operator, unlike the member-by-member comparison in
            // HasProfileChanged.
            return _originalProfile != Profile;
        }

        /// <summary>
        /// Any failure is logged and returned through exception with a false result. Without a
        /// session the result is also false. A blank password is sent as null.
        /// </summary>
        public bool CheckActiveDirectoryConnection(out System.Exception exception)
        {
            exception = null;
            try
            {
                var bytePassword = string.IsNullOrWhiteSpace(UserPassword)
                    ? null
                    : JalrotorStringFunc.GetBytes(UserPassword);

                // The current Id, domain, user name and SSL flag are tested without saving the
                // profile.
                var connectionSuccessful = Session?.ActiveDirectoryHandler.CheckActiveDirectoryConnection(
                    Profile.Id, Profile.UserDomain, Profile.UserName, Profile.UseSsl, bytePassword);

                return connectionSuccessful ?? false;
            }
            catch (System.Exception ex)
            {
                exception = ex;
                PsrTrace.ReportMessage(null, "SaveProfile -> CheckConnectionFailed!", ex,
                    PsrTraceCategories.Data,
                    EscalationLevels.ErrorMessage);
                return false;
            }
        }

        public bool UserCanAddTag()
        {
            try
            {
                // The tag right defaults to false, and any error is logged as a warning and
                // treated as denied.
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag", false, false, false);
            }
            catch (System.Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UserCanAddTag", ex, PsrTraceCategories.Data,
                    EscalationLevels.WarningMessage);
                return false;
            }
        }

        public void ChangeMasterKeyUser(JalrotorOrganisationUnitUser user)
        {
            if (Profile == null) return;

            // The flag is compared with the snapshot's user id, so choosing the original user
            // again clears it. Passing null removes the master key user and its id.
            IsMasterKeyUserChanged = _originalProfile?.MasterKeyUserId != user?.Id;

            Profile.MasterKeyUser = user;
            Profile.MasterKeyUserId = user?.Id;
        }

        public bool IsLightUserAllowed()
        {
            return Session.OrganisationUnitHandler.LicenseAllowsLightClientUsers();
        }

        private void OnActiveDirectoryProfileChanged(JalrotorActiveDirectoryProfile changedProfile)
        {
            // Incoming edits are ignored while the profile is new, being edited, or has a
            // different Id, so unsaved input is never replaced.
            if (Profile == null || changedProfile == null || IsNewProfile || !IsReadonly || Profile.Id != changedProfile.Id)
                return;

            Profile = changedProfile;
        }

        protected override void DisposeModel()
        {
        }
    }
}
