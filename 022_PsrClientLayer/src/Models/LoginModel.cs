/*
 * Drives the login screen: it keeps the list of database profiles, gathered from the application
 * settings and from registry keys, along with the selected profile, the user name, the progress
 * and error state and the authenticator bindings. Login goes through HandlerManager. PrepareLogin
 * checks the input and opens a session, the Initialize*Callback methods attach key and hash
 * delegates to that session's connection, InitializeSession saves settings and initializes it, and
 * LoginFinalize registers callbacks and starts the realtime connection. _sessionId,
 * WasInitializeSuccessfull and AuthRequired are shared with ResetAuthentication, which closes the
 * prepared session whenever the user name or profile changes after holding a value.
 * _autoLogonRunning, IsInitializing and _isDisposing block that reset while they are set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Microsoft.Win32;
using MiriTra;
using AlleRo;
using BradeVel;
using BridaTix.ViewModel;
using IxleTia;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PrisaRio;
using AlleLio.Language;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.Automatic;
using PsrServiceClientLayer.Authentication.Interfaces;
using PsrServiceClientLayer.Authentication.Models;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Model behind the login view; the view binds to its properties and collections, and its
    /// setters tie selection changes to tearing down the prepared session.
    /// </summary>
    public class LoginModel : PsrModelBase
    {
        /// <summary>
        /// Set by CreateProfileForAutoLogonData and cleared by ResetAutoLogon and LoginFinalize;
        /// while true, ResetAuthentication returns without closing anything.
        /// </summary>
        private bool _autoLogonRunning;
        /// <summary>
        /// Handed to every AuthOptionBinding that SyncAuthenticatorList creates.
        /// </summary>
        private string _defaultUserIdentity;

        /// <summary>
        /// Session opened by PrepareLogin; ResetAuthentication closes it and sets it to null, and a
        /// null value makes later resets do nothing.
        /// </summary>
        private SessionId _sessionId;

        /// <summary>
        /// Passed to the realtime connection in LoginFinalize so it can report connection state
        /// changes; may be null.
        /// </summary>
        private readonly Action<bool> _realtimeUpdateWebSocketConnectionStateChanged;

        private string _userName;
        public Task InitializeKeysTask;
        /// <summary>
        /// While true, ResetAuthentication returns early, so property changes made during
        /// initialization keep the current session.
        /// </summary>
        public bool IsInitializing;

        /// <summary>
        /// Set first in DisposeModel so that setters running during teardown do not close the
        /// session.
        /// </summary>
        private bool _isDisposing;

        /// <summary>
        /// Names must match DatabaseProfileSettings property names: GetRegistryProfileFromRegKey
        /// reads a registry value only for properties whose name appears here.
        /// </summary>
        private readonly string[] _registryProfilesKeys =
        {
            "HostIp", 
            "DatabaseName", 
            "LastUserName", 
            "Id", 
            "ForceUpdate",
            "DoNotUseDomainNameResolution"
        };


        /// <summary>
        /// Uses the base class's session; both collections start empty and are filled later by the
        /// caller.
        /// </summary>
        public LoginModel(Action<bool> realtimeUpdateWebSocketConnectionStateChanged = null)
        {
            // The flow's smart-card monitor, watched after every normal login; one for the process.
            AuthenticationFlow.SmartCardMonitorInstance ??= new SmartCardMonitorInstance(null, null);
            DatabaseProfiles = new AddRangeObservableCollection<DatabaseProfileSettings>();
            Authenticators = new AddRangeObservableCollection<AuthOptionBinding>();
            _realtimeUpdateWebSocketConnectionStateChanged = realtimeUpdateWebSocketConnectionStateChanged;
        }

        /// <summary>
        /// Binds the model to the given session; unlike the other constructor it leaves the shared
        /// smart-card monitor untouched.
        /// </summary>
        public LoginModel(SessionId sessId, Action<bool> realtimeUpdateWebSocketConnectionStateChanged = null) : base(sessId)
        {
            DatabaseProfiles = new AddRangeObservableCollection<DatabaseProfileSettings>();
            Authenticators = new AddRangeObservableCollection<AuthOptionBinding>();
            _realtimeUpdateWebSocketConnectionStateChanged = realtimeUpdateWebSocketConnectionStateChanged;
        }

        public event EventHandler<PsrClientLib.CancelEventArgs> PasswordChangeRequired;

        public string UserName
        {
            get => _userName;
            // The reset happens only when a non-blank name is replaced by a different value: "" to
            // "u1" keeps the session, "u1" to "u2" closes it. UserNameOrProfileChanged is raised
            // on every assignment, even an unchanged one.
            set
            {
                var hadValue = !string.IsNullOrWhiteSpace(_userName);
                var changed = SetProperty(ref _userName, value);
                if (hadValue && changed) ResetAuthentication();
                UserNameOrProfileChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private bool _isLoading;

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        private string _errorText;

        public string ErrorText
        {
            get => _errorText;
            private set => SetProperty(ref _errorText, value);
        }

        private bool _wasInitializeSuccessfull;

        /// <summary>
        /// When true, PrepareLogin skips creating a session; ResetAuthentication sets it back to
        /// false.
        /// </summary>
        public bool WasInitializeSuccessfull
        {
            get => _wasInitializeSuccessfull;
            set => SetProperty(ref _wasInitializeSuccessfull, value);
        }

        private bool _isErrorTextVisible;

        public bool IsErrorTextVisible
        {
            get => _isErrorTextVisible;
            private set => SetProperty(ref _isErrorTextVisible, value);
        }

        public AddRangeObservableCollection<DatabaseProfileSettings> DatabaseProfiles { get; }

        private DatabaseProfileSettings _selectedDatabaseProfile;

        public DatabaseProfileSettings SelectedDatabaseProfile
        {
            get => _selectedDatabaseProfile;
            // Same rule as UserName: only replacing an existing selection with a different one
            // resets authentication, and the change event is raised on every assignment.
            set
            {
                var hadValue = _selectedDatabaseProfile != null;
                var changed = SetProperty(ref _selectedDatabaseProfile, value);
                if (hadValue && changed) ResetAuthentication();
                UserNameOrProfileChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public AddRangeObservableCollection<AuthOptionBinding> Authenticators { get; }

        private bool _authRequired;
        public event EventHandler AuthRequiredChanged;
        public event EventHandler UserNameOrProfileChanged;

        public bool AuthRequired
        {
            get => _authRequired;
            // AuthRequiredChanged is raised on every assignment, whether or not the value actually
            // changed.
            private set
            {
                SetProperty(ref _authRequired, value);
                AuthRequiredChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Yields a new empty list when there is no settings object or it holds no profile list, so
        /// callers never get null.
        /// </summary>
        public List<DatabaseProfileSettings> LoadDatabaseProfiles()
        {
            return CurrentSession.GetSettings<IApplicationSettings>()?.DatabaseProfiles ??
                   new List<DatabaseProfileSettings>();
        }

        /// <summary>
        /// Guid.Empty means no last profile is recorded.
        /// </summary>
        public Guid LoadLastDatabaseProfile()
        {
            return CurrentSession.GetSettings<IApplicationSettings>()?.LastDatabaseProfileId ?? Guid.Empty;
        }

        /// <summary>
        /// Builds a session from handed-over credential data rather than from the selected profile;
        /// the resulting connection is marked as forked and receives the given session key, auth
        /// options and client instance id.
        /// </summary>
        public Connection CreateNewHandlerSessionFromCredentialData(CredentialData credentialData,
            Func<byte[], bool> connectionNotSecure = null)
        {
            // The server certificate chain check is off on this path, whereas
            // GenerateCertificateValidation takes the check settings from the selected profile.
            var certificateValid =
                new ClientSideCertificateValidation { DoCheckServerCertificateChain = false };
            var sesseion = HandlerManager.CreateSession(credentialData.HostIp, certificateValid,
                credentialData.DatabaseName, credentialData.UserName, credentialData.ClientType,
                new SessionId(credentialData.SessionId),
                connectionNotSecure, true);
            // These values live on the connection that CreateSession has just built, so they can
            // only be set afterwards.
            sesseion.Connection.IsForkedSession = true;
            sesseion.Connection.SessionKey = credentialData.SessionKey;
            sesseion.Connection.CurrentAuthOptions = credentialData.AuthOptionList;
            sesseion.Connection.SetClientInstanceId(credentialData.ClientInstanceId);

            return sesseion.Connection;
        }

        public void CreateNewHandlerSessionFromAuthenticationData(AuthenticatedLoginData authData)
        {
            HandlerManager.CreateSession(authData);
        }

        /// <summary>
        /// Returns null when no profile is selected; PrepareLogin and InitializeViewModel pass that
        /// null on as is.
        /// </summary>
        public ClientSideCertificateValidation GenerateCertificateValidation()
        {
            if (SelectedDatabaseProfile == null) return null;
            return new ClientSideCertificateValidation(
                SelectedDatabaseProfile.DoCheckServerCertificateChain,
                SelectedDatabaseProfile.ServerCertificateCheckMode,
                SelectedDatabaseProfile.ServerCertificateCName,
                SelectedDatabaseProfile.ServerCheckCertificateThumbPrint,
                SelectedDatabaseProfile.RevocationMode);
        }


        /// <summary>
        /// Returns false only when CheckLogin rejects the input. Once a previous initialization has
        /// succeeded it returns true without opening a new session, so newConnection is not called
        /// in that case.
        /// </summary>
        public bool PrepareLogin(SessionId sessionId, string clientType,
            Func<byte[], bool> connectionNotSecure = null, Action<Connection> newConnection = null)
        {
            if (!CheckLogin()) return false;
            if (!WasInitializeSuccessfull)
            {
                // Both the base SessionId and _sessionId are set before the session is created, so
                // ResetAuthentication can close it later. CheckLogin has already ensured
                // SelectedDatabaseProfile is not null.
                SessionId = sessionId;
                _sessionId = sessionId;
                var certificateValid = GenerateCertificateValidation();
                // The last argument enables host name resolution unless the profile opts out
                // through DoNotUseDomainNameResolution.
                var sesseion = HandlerManager.CreateSession(SelectedDatabaseProfile.HostIp, certificateValid,
                    SelectedDatabaseProfile.DatabaseName, UserName, clientType, _sessionId,
                    connectionNotSecure, !SelectedDatabaseProfile.DoNotUseDomainNameResolution);

                newConnection?.Invoke(sesseion.Connection);
            }

            return true;
        }

        /// <summary>
        /// Clears any earlier error so that only the result of the current attempt is shown.
        /// </summary>
        public void ShowProgress()
        {
            IsLoading = true;
            ErrorText = string.Empty;
            IsErrorTextVisible = false;
        }

        /// <summary>
        /// With a blank message the error stays hidden, because ShowProgress already hid it; a
        /// message makes it visible.
        /// </summary>
        public void HideProgress(string errorMessage = "")
        {
            IsLoading = false;
            if (string.IsNullOrWhiteSpace(errorMessage)) return;
            ErrorText = errorMessage;
            IsErrorTextVisible = true;
        }

        /// <summary>
        /// Does nothing while disposing, during auto-logon or initialization, or when no session
        /// was opened. Otherwise it closes the session and clears the state, so the next
        /// PrepareLogin opens a fresh session and the old authenticator bindings disappear.
        /// </summary>
        public void ResetAuthentication()
        {
            if (_isDisposing || _sessionId == null || _autoLogonRunning || IsInitializing) return;
            HandlerManager.CloseSession(_sessionId);
         
            _sessionId = null;
            WasInitializeSuccessfull = false;
            AuthRequired = false;
            Authenticators.Clear();
        }

        /// <summary>
        /// Any Id the profile already has is replaced. The profile is marked as non-registry so
        /// SaveDatabaseProfiles persists it, and selecting it may reset authentication if another
        /// profile was selected before.
        /// </summary>
        public void AddDatabaseProfile(DatabaseProfileSettings profile)
        {
            if (profile == null) return;
            profile.Id = Guid.NewGuid();
            profile.RegistryProfile = false;
            DatabaseProfiles.Add(profile);
            SelectedDatabaseProfile = profile;
            SaveDatabaseProfiles();
        }

        /// <summary>
        /// Looks the binding up by AuthOption.GuId; an unknown id is ignored without error.
        /// </summary>
        public void InsertAuthCode(Guid id, string code)
        {
            if (Authenticators.Count == 0) return;
            var value = Authenticators.FirstOrDefault(i => i.AuthOption.GuId == id);
            if (value == null) return;
            value.Value = code;
        }

        public void ChangeDatabaseProfile(DatabaseProfileSettings profile)
        {
            // IndexOf returns -1 when nothing is selected or the selected object is not in the
            // list, and the range check then ends the method.
            var index = DatabaseProfiles.IndexOf(SelectedDatabaseProfile);
            if (index >= DatabaseProfiles.Count || index < 0) return;
            DatabaseProfiles[index] = profile;
            SaveDatabaseProfiles();
        }

        /// <summary>
        /// The first remaining profile, or null when none are left, becomes selected, and its
        /// LastUserName or an empty string becomes the user name; either assignment can reset
        /// authentication.
        /// </summary>
        public void DeleteDatabaseProfile()
        {
            DatabaseProfiles.Remove(SelectedDatabaseProfile);
            SelectedDatabaseProfile = DatabaseProfiles.FirstOrDefault();
            UserName = SelectedDatabaseProfile != null ? SelectedDatabaseProfile.LastUserName : string.Empty;
            SaveDatabaseProfiles();
        }

        /// <summary>
        /// Only profiles created in the application are written to the settings; registry profiles
        /// come from the registry on each load. The settings object is expected to exist here,
        /// since no null check is made.
        /// </summary>
        public void SaveDatabaseProfiles()
        {
            var databaseProfiles = DatabaseProfiles.Where(p => p.RegistryProfile == false).ToList();
            CurrentSession.GetSettings<IApplicationSettings>().DatabaseProfiles = databaseProfiles;
            CurrentSession.SaveSettings();
        }

        public void ResetError()
        {
            IsErrorTextVisible = false;
            // Sets null, whereas ShowProgress sets an empty string; both count as no error.
            ErrorText = null;
        }

        /// <summary>
        /// If the profile's LastUserName differs from a current non-blank user name, the UserName
        /// setter resets authentication.
        /// </summary>
        public void InitializeFromProfile()
        {
            if (SelectedDatabaseProfile == null) return;
            UserName = SelectedDatabaseProfile.LastUserName;
        }

        /// <summary>
        /// Hands the selected profile's host, database, host-resolution setting and server-certificate
        /// check and the user name to the login view, which logs in against them.
        /// </summary>
        public void InitializeViewModel(SharedLoginViewModelBase loginView)
        {
            loginView.UserName = UserName;
            loginView.HostIp = SelectedDatabaseProfile?.HostIp;
            loginView.Dbname = SelectedDatabaseProfile?.DatabaseName;
            loginView.ResolveDatabaseHostName = !(SelectedDatabaseProfile?.DoNotUseDomainNameResolution ?? false);
            loginView.ClientSideCertificateValidation = GenerateCertificateValidation();
        }

        /// <summary>
        /// Targets the given session or, if none is given, the model's own. The server status check
        /// runs before the delegate is installed, and nothing happens when no connection exists;
        /// the three callback methods below follow the same pattern.
        /// </summary>
        public void InitializeHashCallback(Func<byte[]> getUserHash, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            if (connection != null)
            {
                connection.HealthStatusChecker?.CheckServerStatus();
                connection.GetUserHash = getUserHash;
            }
        }

        public void InitializeSignedHashCallback(Func<byte[]> getUserHashSigned, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            if (connection != null)
            {
                connection.HealthStatusChecker?.CheckServerStatus();
                connection.GetUserHashSigned = getUserHashSigned;
            }
        }

        public void InitializeServerPublicKeyCallback(Func<byte[]> getServerPublicKey, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            if (connection != null)
            {
                connection.HealthStatusChecker?.CheckServerStatus();
                connection.GetServerPublicKey = getServerPublicKey;
            }
        }

        public void InitializeUserKeyCallback(Func<UserKey> getUserKey, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            if (connection != null)
            {
                connection.HealthStatusChecker?.CheckServerStatus();
                connection.GetUserKey = getUserKey;
            }
        }

        /// <summary>
        /// Returns null when the session has no connection.
        /// </summary>
        public JalrotorOrganisationUnitUser GetCurrentLoginUser(SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            connection?.HealthStatusChecker?.CheckServerStatus();
            return connection?.CurrentUser;
        }

        /// <summary>
        /// Returns null when there is no connection; the salt comes from the server for the named
        /// user.
        /// </summary>
        public byte[] GetUserSalt(string userName, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            connection?.HealthStatusChecker?.CheckServerStatus();

            return connection?.GetOrganisationUnitUserSalt(userName);
        }

        public byte[] GetUserServerPublicKey(string userName, SessionId sessionId = null)
        {
            var connection = HandlerManager.GetConnection(sessionId ?? SessionId);
            connection?.HealthStatusChecker?.CheckServerStatus();
            return connection?.GetOrganisationUnitServerPublicKey(userName);
        }

        /// <summary>
        /// Requests the current user's write data right for every role in an unfiltered role list
        /// and keeps only the rights that have a key. The session is expected to exist, since it is
        /// used without a null check.
        /// </summary>
        public List<JalrotorDataRight> GetCurrentUserRoleDataRights(SessionId sessionId = null)
        {
            var session = HandlerManager.GetSession(sessionId ?? SessionId);
            return session.RoleHandler.GetRoleList(new ListFilter()).Select(role =>
                session.RightHandler.GetLegitimateDataRight(role.Id,
                    session.Connection.CurrentUserId, Rights.RightWrite)).Where(right => right?.RightKey != null).ToList();
        }

        public AutoLogonData GetAutoLogonData()
        {
            // Returns null when auto-logon is not configured, so callers can treat null as "no
            // auto-logon".
            if (!AutoLogonUtils.HasAutoLogonConfigured()) return null;
            return AutoLogonUtils.GetAutoLogonData();
        }

        /// <summary>
        /// Returns null for null data. Otherwise it sets _autoLogonRunning, which blocks resets
        /// until ResetAutoLogon or LoginFinalize runs, and returns either a matching existing
        /// profile or a new one that is not added to DatabaseProfiles.
        /// </summary>
        public DatabaseProfileSettings CreateProfileForAutoLogonData(AutoLogonData autoLogonData, bool setProfile)
        {
            if (autoLogonData == null) return null;
            _autoLogonRunning = true;
            // A match needs both database name and host to be equal, ignoring case.
            var matchingProfile = DatabaseProfiles.FirstOrDefault(x => x.DatabaseName.Equals(autoLogonData.DatabaseName, StringComparison.OrdinalIgnoreCase) && x.HostIp.Equals(autoLogonData.HostIp, StringComparison.OrdinalIgnoreCase));
            if (matchingProfile != null)
            {
                matchingProfile.LastUserName = autoLogonData.UserName;
                if (setProfile)
                {
                    // The backing fields are written directly, which skips the setters: no
                    // PropertyChanged, no reset and no UserNameOrProfileChanged event.
                    _selectedDatabaseProfile = matchingProfile;
                    _userName = matchingProfile.LastUserName;
                }

                return matchingProfile;
            }

            DatabaseProfileSettings result = new DatabaseProfileSettings
            {
                Id = Guid.NewGuid(), DatabaseName = autoLogonData.DatabaseName, HostIp = autoLogonData.HostIp,
                LastUserName = autoLogonData.UserName
            };

            if (setProfile)
            {
                _selectedDatabaseProfile = result;
                _userName = result.LastUserName;
            }

            return result;
        }

        public void ResetAutoLogon()
        {
            _autoLogonRunning = false;
        }

        /// <summary>
        /// Reads machine-wide profiles from HKLM and per-user profiles from HKCU, then merges the
        /// machine profiles into the user hive and returns the user list. The two read phases each
        /// catch and trace their own errors, so a failure in one hive does not stop the other; the
        /// merge step has no catch.
        /// </summary>
        public List<DatabaseProfileSettings> LoadRegistryProfiles()
        {
            var registryProfiles = new List<DatabaseProfileSettings>();
            var profiles = new List<DatabaseProfileSettings>();
            try
            {
                // The 64-bit view is requested explicitly, so the same key is read whether the
                // process runs as 32-bit or 64-bit.
                var registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                var databaseProfilesRegKey =
                    registry.OpenSubKey(@"SOFTWARE\FENRANO\Password Safe and Repository 8\DatabaseProfiles", false);

                if (databaseProfilesRegKey != null)
                {
                    var profileNames = databaseProfilesRegKey.GetSubKeyNames();

                    foreach (var profileName in profileNames)
                    {
                        var currentProfileRegKey =
                            databaseProfilesRegKey.OpenSubKey($@"{profileName}", false);

                        // A subkey that cannot be opened arrives as null, the helper returns null,
                        // and the entry is skipped.
                        var regProfile = GetRegistryProfileFromRegKey(currentProfileRegKey);
                        if (regProfile != null) registryProfiles.Add(regProfile);
                    }
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "LoadRegistryProfiles: Error loading profiles from HKLM", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }

            try
            {
                using (var rootRegistry = new JalrotorRegistry(Registry.CurrentUser, @"SOFTWARE\FENRANO\Password Safe and Repository 8\DatabaseProfiles"))
                {
                    var userProfileName = rootRegistry.GetSubkeyList();

                    foreach (var profileName in userProfileName)
                    {
                        // Each entry from GetSubkeyList goes through the same helper as the
                        // machine keys.
                        var regProfile = GetRegistryProfileFromRegKey(profileName);
                        if (regProfile != null) profiles.Add(regProfile);
                    }

                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "LoadRegistryProfiles: Error loading profiles from HKCU", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }

            using (var rootRegistry = new JalrotorRegistry(Registry.CurrentUser, @"SOFTWARE\FENRANO\Password Safe and Repository 8\DatabaseProfiles"))
            {
                foreach (var lmProfile in registryProfiles)
                {

                    // User and machine profiles are paired by exact, case-sensitive profile name.
                    var cuProfile = profiles.FirstOrDefault(cu => cu.ProfileName == lmProfile.ProfileName);
                    // Three cases follow. With no user copy, one is created if the machine profile
                    // has both host and database. When the user copy lacks host or database, or
                    // the machine profile sets ForceUpdate, the user copy is overwritten. A
                    // complete user copy without ForceUpdate is left as it is.
                    if (cuProfile == null || string.IsNullOrWhiteSpace(cuProfile.HostIp) ||
                        string.IsNullOrWhiteSpace(cuProfile.DatabaseName) || lmProfile.ForceUpdate)
                        if (cuProfile == null)
                        {
                            if (!string.IsNullOrWhiteSpace(lmProfile.HostIp) &&
                                !string.IsNullOrWhiteSpace(lmProfile.DatabaseName))
                            {
                                // The new Id is stored as a string, which
                                // GetRegistryProfileFromRegKey reads back with new Guid(string).
                                var id = Guid.NewGuid();
                                using (var key = rootRegistry.WriteSubkey(lmProfile.ProfileName))
                                {
                                    key.SetValue("Id", id.ToString());
                                    key.SetValue("HostIp", lmProfile.HostIp);
                                    key.SetValue("DatabaseName", lmProfile.DatabaseName);
                                    // Stored as "1" or "0" to match the == "1" test used when
                                    // reading.
                                    key.SetValue("DoNotUseDomainNameResolution", lmProfile.DoNotUseDomainNameResolution ? "1" : "0");
                                }

                                // Marked as a registry profile, so CanChangeDatabaseProfile
                                // refuses edits and SaveDatabaseProfiles leaves it out;
                                // LastUserName is not carried over.
                                var createdProfile = new DatabaseProfileSettings
                                    {Id = id, ProfileName = lmProfile.ProfileName, HostIp = lmProfile.HostIp, DatabaseName = lmProfile.DatabaseName, DoNotUseDomainNameResolution = lmProfile.DoNotUseDomainNameResolution, RegistryProfile =true};
                                profiles.Add(createdProfile);
                            }
                        }
                        else
                        {
                            // A blank machine value keeps the user's value; for example, a machine
                            // profile with host "h2" and blank database turns user "h1"/"db1" into
                            // "h2"/"db1".
                            cuProfile.HostIp =
                                string.IsNullOrWhiteSpace(lmProfile.HostIp) ? cuProfile.HostIp : lmProfile.HostIp;
                            cuProfile.DatabaseName = string.IsNullOrWhiteSpace(lmProfile.DatabaseName)
                                ? cuProfile.DatabaseName
                                : lmProfile.DatabaseName;

                            // The resolution flag is always taken from the machine profile, even
                            // when that means turning it off.
                            cuProfile.DoNotUseDomainNameResolution = lmProfile.DoNotUseDomainNameResolution;

                            using (var key = rootRegistry.GetSubkey(lmProfile.ProfileName))
                            {
                                key.SetValue("HostIp", cuProfile.HostIp);
                                key.SetValue("DatabaseName", cuProfile.DatabaseName);
                                key.SetValue("DoNotUseDomainNameResolution", cuProfile.DoNotUseDomainNameResolution ? "1" : "0");
                            }
                        }
                }

            }

            return profiles;
        }

        /// <summary>
        /// The profile name is the last segment of the key path, so "...\DatabaseProfiles\Main"
        /// yields "Main". Properties are then filled through reflection for each name listed in
        /// _registryProfilesKeys.
        /// </summary>
        private DatabaseProfileSettings GetRegistryProfileFromRegKey(RegistryKey regKey)
        {
            if (regKey == null) return null;
            var profile = new DatabaseProfileSettings();
            var nameArray = regKey.Name.Split('\\');
            profile.ProfileName = nameArray[nameArray.Length - 1];
            profile.RegistryProfile = true;

            var propertyInfos = profile.GetType().GetProperties();
            foreach (var propertyInfo in propertyInfos)
                if (_registryProfilesKeys.Contains(propertyInfo.Name))
                {
                    var value = regKey.GetValue(propertyInfo.Name);
                    if (value != null)
                        if (propertyInfo.Name == "Id")
                        {
                            // A malformed Id string throws here; in LoadRegistryProfiles that
                            // exception is caught by the enclosing try, which ends the loop for
                            // that hive.
                            propertyInfo.SetValue(profile, new Guid(value.ToString()));
                        }
                        else if (propertyInfo.Name == "ForceUpdate")
                        {
                            propertyInfo.SetValue(profile, value.ToString() == "1");
                        }
                        else if (propertyInfo.Name == "DoNotUseDomainNameResolution")
                        {
                            propertyInfo.SetValue(profile, value.ToString() == "1");
                        }
                        else
                        {
                            // Any other value is assigned as read, so the stored registry type
                            // must match the property type or SetValue throws.
                            propertyInfo.SetValue(profile, value);
                        }
                }

            return profile;
        }

        /// <summary>
        /// Writes to the user's subkey for the profile, creating it if needed. An Id is generated
        /// only when the profile has none, and LastUserName is written only when non-blank; errors
        /// are traced, not rethrown.
        /// </summary>
        public void UpdateRegistryProfile(DatabaseProfileSettings profile)
        {
            if (profile == null) return;
            try
            {
              
                using (var key =
                    Registry.CurrentUser.CreateSubKey(@"SOFTWARE\FENRANO\Password Safe and Repository 8\DatabaseProfiles\" + profile.ProfileName, true))
                {
                    if (profile.Id == Guid.Empty)
                    {
                        profile.Id = Guid.NewGuid();
                        // RegistryKey.SetValue stores a Guid through its string form, which
                        // matches how the Id is parsed when read.
                        key?.SetValue(@"Id", profile.Id);
                    }

                    if (!string.IsNullOrWhiteSpace(profile.LastUserName))
                    {
                        key?.SetValue(@"LastUserName", profile.LastUserName);
                    }
                }

            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on UpdateRegistryProfile", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);

            }
        }

        public bool CanChangeDatabaseProfile(DatabaseProfileSettings databaseProfile)
        {
            // Registry profiles are read-only in the application; a null profile is treated as not
            // changeable.
            if (databaseProfile == null) return false;
            return !databaseProfile.RegistryProfile;
        }

        /// <summary>
        /// Does nothing without a selected profile or settings. Otherwise it records the last
        /// profile id and persists the last user name either in the matching settings entry or, for
        /// registry profiles, in the registry, then saves the settings of the given session.
        /// </summary>
        public void SaveSettings(SessionId sessionId)
        {
            if (SelectedDatabaseProfile != null)
            {
                var settings = CurrentSession.GetSettings<IApplicationSettings>(sessionId);
                if (settings != null)
                {
                    settings.LastDatabaseProfileId = SelectedDatabaseProfile.Id;
                    if (!SelectedDatabaseProfile.RegistryProfile)
                    {
                        // The stored entry is matched by Id; when there is no match, the user name
                        // is not copied, but the last profile id is still saved.
                        var profile = settings.DatabaseProfiles?.FirstOrDefault(p => p.Id == SelectedDatabaseProfile.Id);

                        if (profile != null) profile.LastUserName = SelectedDatabaseProfile.LastUserName;
                    }
                    else
                    {
                        UpdateRegistryProfile(SelectedDatabaseProfile);
                    }

                    CurrentSession.SaveSettings(sessionId);
                }
            }
        }

        public bool IsRegistryProfile(DatabaseProfileSettings databaseProfile)
        {
            if (databaseProfile.RegistryProfile) return true;
            return false;
        }

        /// <summary>
        /// Returns null for null input; otherwise it builds a certificate from the raw bytes.
        /// </summary>
        public X509Certificate2 GetServerCertificate(byte[] certData)
        {
            if (certData == null) return null;
            return new X509Certificate2(certData);
        }

        /// <summary>
        /// Returns immediately and does the work on a background task. The task fetches pending
        /// data-right tasks and, for each right-key task, decrypts the key with the current user's
        /// key and re-encrypts it with the target's public key. It then sends the tasks back; any
        /// exception ends the work without reporting it.
        /// </summary>
        public void ResolvePendingDataRightTasks()
        {
            Task.Run(async () =>
            {
                // Waits 10000 ms, that is 10 seconds; Connection and its current user key are read
                // after this delay, not when the method is called.
                await Task.Delay(10000);
                try
                {
                    using (var pendingDataRightHandler = new PendingRightHandler(SessionId, Connection))
                    {
                        var pendingDataRightTasks = pendingDataRightHandler.GetPendingDataRightTasks();

                        foreach (var encryptionTask in pendingDataRightTasks.OfType<PendingDataRightTaskEncryptRightKey>())
                        {
                            var rightKey = Connection.CurrentUserKey.DecryptDataRight(new JalrotorDataRight
                            {
                                LegitimateId = Connection.CurrentUser.Id,
                                RightKey = encryptionTask.EncryptedRightKeyForCurrentUser
                            });

                            using (var rightHandler = new GenericRightHandler(SessionId, Connection, null))
                            {
                                encryptionTask.EncryptedRightKeyForLegitimate =
                                    rightHandler.EncryptDataRightKey(rightKey, encryptionTask.LegitimatePublicKey);
                            }
                        }

                        // The full list goes back, including task types this loop did not change;
                        // an empty list sends nothing.
                        if (pendingDataRightTasks.Any()) pendingDataRightHandler.ResolvePendingDataRights(pendingDataRightTasks);
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Keys are compared byte by byte; it returns false when there are no settings or no
        /// trusted list yet.
        /// </summary>
        public bool IsCertPublicKeyAlreadyTrusted(byte[] publicKey)
        {
            var settings = CurrentSession.GetSettings<IApplicationSettings>();
            return settings?.TrustedServerCertPublicKeys != null && settings.TrustedServerCertPublicKeys.Any(key => key.SequenceEqual(publicKey));
        }

        public void TrustCertPublicKey(byte[] publicKey)
        {

            var settings = CurrentSession.GetSettings<IApplicationSettings>();
            if (settings != null)
            {
                // The list is created on first use, and the settings are saved right after the key
                // is added.
                if (settings.TrustedServerCertPublicKeys == null)
                {
                    settings.TrustedServerCertPublicKeys = new List<byte[]>();
                }
                settings.TrustedServerCertPublicKeys.Add(publicKey);
                CurrentSession.SaveSettings();
            }
        }


        /// <summary>
        /// Checks user name, then database name, then host, and reports the first failure through
        /// HideProgress. A missing profile fails at the database check through ?., which is why the
        /// host check can dereference it directly.
        /// </summary>
        private bool CheckLogin()
        {
            if (string.IsNullOrWhiteSpace(UserName))
            {
                HideProgress(ExceptionResource.ClientPlausiLastUserNameIsEmpty);
                return false;
            }

            if (string.IsNullOrWhiteSpace(SelectedDatabaseProfile?.DatabaseName))
            {
                HideProgress(ExceptionResource.ClientPlausiDatabaseNameIsEmpty);
                return false;
            }

            if (string.IsNullOrWhiteSpace(SelectedDatabaseProfile.HostIp))
            {
                HideProgress(ExceptionResource.ClientPlausiHostIpIsEmpty);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Settings are saved before the session is initialized.
        /// </summary>
        public void InitializeSession(SessionId sessionId, bool saveSettings = true)
        {
            SaveSettings(sessionId);
            HandlerManager.GetSession(sessionId).Initialize();
        }

        /// <summary>
        /// Clears the auto-logon flag so later user or profile changes reset authentication again.
        /// It triggers the initial server callbacks before registering for further ones, then
        /// connects the realtime channel to the connection's host with the state callback.
        /// </summary>
        public async Task LoginFinalize(SessionId sessionId)
        {
            _autoLogonRunning = false;
            var session = HandlerManager.GetSession(sessionId);
            session.Connection?.SetSessionId(session.Connection.ClientInstanceId, session.Connection.SessionId);
            session.ServerCallbackHandler.TriggerInitialCallbacks();
            session.ServerCallbackHandler.RegisterServerCallback();
            // Falls back to the model's SessionId when the caller passes null.
            ProgressbarHelper.RegisterSessionIdIfNeeded(sessionId ?? SessionId);

            var connection = HandlerManager.GetConnection(sessionId);
            session.RealtimeConnection.Connect(connection, session.Connection?.HostIp,_realtimeUpdateWebSocketConnectionStateChanged);
        }

        /// <summary>
        /// Returns false when the session offers no auth options. Otherwise it syncs the bindings
        /// and returns true if any binding needs more input; || stops the evaluation after the
        /// first true, so later bindings are not asked.
        /// </summary>
        private bool EvaluateRequiredFields(HandlerSession session)
        {
            if (session.CurrentAuthOptions == null) return false;

            SyncAuthenticatorList(session);
            var result = false;
            foreach (var authenticator in Authenticators)
                result = result || authenticator.EvaluateRequiredFields(authenticator.AuthOption);

            return result;
        }

        /// <summary>
        /// Works on a copy and swaps it in at the end. For example, bindings [A,B] with session
        /// options [B,C] become [B,C], where B keeps its binding object and gets the new option, C
        /// is created, and A is dropped.
        /// </summary>
        private void SyncAuthenticatorList(HandlerSession session)
        {
            var authenticators = new List<AuthOptionBinding>(Authenticators);
            foreach (var auth in session.CurrentAuthOptions)
            {
                // A binding is reused when both auth type and display name match, so values
                // already typed into it are kept.
                var authBinding = authenticators.FirstOrDefault(a =>
                    a.AuthOption.AuthType == auth.AuthType && a.AuthOption.DisplayName == auth.DisplayName);
                if (authBinding == null)
                {
                    authBinding = new AuthOptionBinding(auth, session.CurrentUserId, _defaultUserIdentity);
                    authenticators.Add(authBinding);
                }
                else
                {
                    authBinding.SetAuthOption(auth);
                }
            }

            // Iterates over a snapshot because bindings are removed from the same list inside the
            // loop.
            foreach (var binding in authenticators.ToArray())
                if (!session.CurrentAuthOptions.Contains(binding.AuthOption))
                    authenticators.Remove(binding);

            // Clear followed by AddRange replaces the bound collection's contents in one pass for
            // the view.
            Authenticators.Clear();
            Authenticators.AddRange(authenticators);
        }

        /// <summary>
        /// Login failure for the multi-factor flow; the parameterless form uses the localized
        /// "wrong login data" text.
        /// </summary>
        public class MfaLoginException : JalrotorExceptionLib.LoginException
        {
            public MfaLoginException(): base(LoginModelResource.WrongLoginData)
            {
            }

            public MfaLoginException(string msg): base(msg)
            {
            }
        }

        public enum AuthRequirements
        {
            None,
            MoreDataRequired,
            WrongLoginData,
        }

        /// <summary>
        /// The flag is set before clearing, so any ResetAuthentication triggered during teardown
        /// returns early.
        /// </summary>
        protected override void DisposeModel()
        {
            _isDisposing = true;
            Authenticators.Clear();
        }

    }

}
