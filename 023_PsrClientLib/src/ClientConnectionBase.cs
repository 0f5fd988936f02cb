/*
 * Holds the client side of a connection to a PSR server over WCF net.tcp. It builds and caches
 * clients for the main, auth and maintenance services, validates the server certificate, and
 * tracks login, session and license state. The constructor fills a CurrentConnection record
 * describing this client (user, machine, MAC address, version and instance id), and
 * CreatePsrService sends it to the server with the session id and key before any other call.
 * GetPsrService and GetPsrAuthService create service clients lazily under double-checked locks and
 * reuse them while their WCF state is Opened. Every certificate check goes through
 * ValidateCertificate, which remembers the last accepted certificate so repeat handshakes skip the
 * prompt; session expiry and invalid credentials are latched in ConnectionState so later
 * GetPsrService calls fail fast. Progress, license and server-message notifications from the
 * server are mirrored into ProgressTasks and raised again as events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IdentityModel.Selectors;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using System.Threading;
using MiriTra;
using JalrotorExceptionLib;
using JalrotorExceptionLib.Extensions;
using AlleRo;
using MtoSerializationLib;
using JalrotorStringLib;
using PsrAuthServiceLib.PsrAuthService;
using PsrClientLibResourceLib;
using PsrLicenseAccessLayer;
using PsrLicenseLib;
using PrisaRio;
using PsrMaintenanceServiceLayer.PsrMaintenanceService;
using PsrServiceHelperLib;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using AlleLio.Language;

namespace PsrClientLib
{
    /// <summary>
    /// Abstract, so it is used through a subclass; CredentialsBecameInvalid is the hook a subclass
    /// can override to react when credentials that once worked stop being accepted.
    /// </summary>
    public abstract class ClientConnectionBase : IDisposable
    {
        #region Constants
        /// <summary>
        /// Each address is a format string whose {0} is replaced with the host by
        /// ServiceClientHelper.CreateServiceAddress; the services share one host and port and
        /// differ only in path.
        /// </summary>
        private const string PsrMaintenanceServiceAddress = @"net.tcp://{0}:11011/psrMaintenanceService";

        private const string PsrServiceAddress = @"net.tcp://{0}:11011/psrService/";
        private const string PsrAuthServiceAddress = @"net.tcp://{0}:11011/psrAuthService/";
        private const string PsrServiceMultiFactorAuthAddress = @"net.tcp://{0}:11011/psrServiceMultiFactorAuth/";


        #endregion

        #region Fields
        /// <summary>
        /// Set together with _confirmedCertificateData once a certificate has been accepted,
        /// whether it passed Verify or the user accepted it; both are written inside
        /// _connectionNotSecureLock.
        /// </summary>
        private bool _invalidCertAlreadyConfirmed;
        private byte[] _confirmedCertificateData;
        private object _connectionNotSecureLock = new object();
        /// <summary>
        /// Consulted when the server certificate fails Verify; it receives the certificate's public
        /// key bytes, and returning true cancels the login. When it is null, an untrusted
        /// certificate ends the connection attempt.
        /// </summary>
        private readonly Func<byte[], bool> _connectionNotSecure;
        /// <summary>
        /// Run on a new thread by SessionExpired, at most once per connection, after the session is
        /// reported as expired.
        /// </summary>
        public Action OnSessionExpired = null;


        /// <summary>
        /// Cached service clients. The getters rebuild _psrService and _psrAuthService whenever
        /// they are not in the Opened state, and each call to the instance
        /// CreatePsrMaintenanceService replaces _maintenanceService.
        /// </summary>
        private PsrServiceClient _psrService;
        private PsrAuthServiceClient _psrAuthService;
        private PsrMaintenanceServiceClient _maintenanceService;

        /// <summary>
        /// These locks guard creation of the cached clients so concurrent callers don't build two
        /// clients at the same time.
        /// </summary>
        private readonly object _createPsrServiceLock = new object();
        private readonly object _createPsrAuthServiceLock = new object();
        private readonly object _createPsrMultiFactorAuthServiceLock = new object();

        /// <summary>
        /// Delegates set by the owner of the connection; CheckUserHashEquals calls GetUserHash and
        /// CurrentUserKey calls GetUserKey.
        /// </summary>
        public Func<byte[]> GetUserHash;
        public Func<byte[]> GetUserHashSigned;
        public Func<byte[]> GetServerPublicKey;
        public Func<UserKey> GetUserKey;

        #endregion

        #region events
        public event EventHandler<ProgressTaskEventArgs> ProgressEvent;
        public event EventHandler<ProgressExceptionEventArgs> ProgressExceptionEvent;
        public event EventHandler<ProgressTaskEventArgs> ProgressFinishedEvent;
        public event EventHandler<LicenseUsageInfo> LicenseUsageInfoEvent;
        public event EventHandler<ServerMessage> OnServerMessageEvent;
        #endregion

        #region Properties
        public Guid ClientInstanceId { get; private set; }
        public ConnectionSecurityLevels ConnectionSecurityLevel { get; private set; }
        public AuthOptionList CurrentAuthOptions { get; set; }
        
        public JalrotorOrganisationUnitUser CurrentUser { get; private set; }
        public Guid CurrentUserId { get; private set; }

        /// <summary>
        /// Fetched from GetUserKey on every read rather than stored, so the value follows whatever
        /// the delegate returns; reading it before the delegate is set throws
        /// JalrotorExceptionNull.
        /// </summary>
        public UserKey CurrentUserKey
        {
            get
            {
                if (GetUserKey == null)
                {
                    throw new JalrotorExceptionNull("CurrentUserKey is not initialized yet!");
                }
                return GetUserKey();
            }
        }

        public string DatabaseName { get; }
        public string HostIp { get; }
        public bool ResolveHost { get; set ; }
        public bool IsDisposed { get; private set; }
        public bool IsLoggedIn { get; private set; }
        public JalrotorOrganisationUnitGroup ParentGroup { get; private set; }
        public ObservableCollection<ServerProgressTask> ProgressTasks { get; }
        public LicenseUsageInfo LicenseUsageInfo { get; private set; }
        public string SessionId { get; set; }

        public string SessionKey { get; set; }

        public List<Modules> LicenseModuleList { get; set; }

        public string LicenseEditon { get; set; }

        public string UserName { get; }
        public bool IsForkedSession { get; set; }
        public bool HasForkedSessionBeenSet { get; set; }
        /// <summary>
        /// Holds the session-expired and invalid-credential flags and their lock objects, which
        /// SessionExpired, OnInvalidCredentials and the Verify methods share.
        /// </summary>
        public ConnectionState ConnectionState { get; set; }

        private ClientSideCertificateValidation CertificateCheckMode { get; }

        /// <summary>
        /// Connection description that CreatePsrService sends to the server; SessionId, SessionKey,
        /// ClientOrganisationUnitId and ClientInstanceId are updated on it after construction.
        /// </summary>
        public QuaveVia.PsrService.CurrentConnection CurrentConnection { get; } 

        /// <summary>
        /// Realtime change handlers, set through RegisterCallback and cleared by
        /// UnregisterCallback.
        /// </summary>
        public Action<JalrotorOrganisationUnitUser, RealtimeEventType> UserChangedAction { get; internal set; }
        public Action<JalrotorContainer, RealtimeEventType> ContainerChangedAction { get; internal set; }
        public Action<JalrotorOrganisationUnitGroup, RealtimeEventType> GroupChangedAction { get; internal set; }
        public Action<JalrotorRole, RealtimeEventType> RoleChangedAction { get; internal set; }
        public Action<DataRightChangedEvent, RealtimeEventType> DataRightChangedAction { get; internal set; }
        public Action<JalrotorDataBinding, RealtimeEventType> DataBindingChangedAction { get; internal set; }
        #endregion
        #region Constructor
        /// <summary>
        /// Contacts no service; it only records the settings and builds CurrentConnection. The
        /// clientType value and the local MAC address end up only in CurrentConnection.
        /// </summary>
        protected ClientConnectionBase(string hostIp, ClientSideCertificateValidation certificateCheckMode,
            string databaseName, string userName, string clientType, Func<byte[], bool> connectionNotSecure)
        {
            {
                this._connectionNotSecure = connectionNotSecure;
                this.ConnectionState = new ConnectionState();
                this.ClientInstanceId = Guid.NewGuid();
                this.HostIp = hostIp;
                this.DatabaseName = databaseName;
                this.UserName = userName;

                CertificateCheckMode = certificateCheckMode;

                ProgressTasks = new ObservableCollection<ServerProgressTask>();

                string macAddr = "";

                // Creating a UdpClient for a host connects the socket without sending data, so the
                // OS picks the local address it would use to reach hostIp; that address is then
                // matched against the local interfaces.
                UdpClient udpClient = new UdpClient(hostIp, 1);
                IPAddress localAddr = ((IPEndPoint)udpClient.Client.LocalEndPoint).Address;

                // If several interfaces carry that address, the last one wins; if none does,
                // macAddr stays empty. The physical address is written as hex digits without
                // separators, for example 001A2B3C4D5E.
                foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (networkInterface.GetIPProperties().UnicastAddresses.Any(i => i.Address.Equals(localAddr)))
                    {
                        macAddr = networkInterface.GetPhysicalAddress().ToString();
                    }
                }

                CurrentConnection = new QuaveVia.PsrService.CurrentConnection { 
                    InitialCatalog = DatabaseName, 
                    ClientType = clientType,
                    ClientUser = Environment.UserDomainName.Equals(Environment.MachineName, StringComparison.CurrentCultureIgnoreCase) ? Environment.UserName : Environment.UserDomainName + "\\" + Environment.UserName,
                    ClientComputerName = Environment.MachineName,
                    ClientInstanceId = this.ClientInstanceId,
                    ClientVersion = GetClientVersionString(),
                    ClientMacAdress = macAddr
                };

            }

        }
        #endregion

        #region Methods


        /// <summary>
        /// The field is copied into a local first so the null check and the comparison use the same
        /// array even if another thread replaces it. A match requires the raw certificate bytes to
        /// equal the stored ones exactly.
        /// </summary>
        private bool IsConfirmedCertificate(X509Certificate2 certificate)
        {
            byte[] confirmedData = _confirmedCertificateData;
            return _invalidCertAlreadyConfirmed && confirmedData != null &&
                   confirmedData.SequenceEqual(certificate.GetRawCertData());
        }

        /// <summary>
        /// Custom validation callback for every service client of this connection. The first check,
        /// outside the lock, lets an already accepted certificate pass without blocking; the
        /// second, inside the lock, covers a thread that accepted it while this one waited, so the
        /// user is not asked twice.
        /// </summary>
        private void ValidateCertificate(X509Certificate2 certificate)
        {
            if (IsConfirmedCertificate(certificate))
            {
                return;
            }

            lock (this._connectionNotSecureLock)
            {
                if (IsConfirmedCertificate(certificate))
                {
                    // Certificate has already been confirmed by someone else in the meantime
                    return;
                }

                bool isTrusted;
                try
                {
                    // Verify checks the chain against the machine's policy; any exception it
                    // throws is treated as an untrusted certificate rather than passed on.
                    isTrusted = certificate.Verify();
                }
                catch (Exception)
                {
                    isTrusted = false;
                }

                if (!isTrusted)
                {
                    PsrTrace.ReportMessage(this.DatabaseName,"The server certificate is not valid", EscalationLevels.ErrorMessage, PsrTraceCategories.Wcf);
                    if (_connectionNotSecure == null)
                    {
                        throw new ConnectionNotSecuredException("The server certificate is not valid", JalrotorExceptionCode.CancelledByUser);
                    }

                    // The prompt sees only the public key bytes. A true result means the user
                    // declined, which ends the login with CancelledByUser.
                    if (_connectionNotSecure.Invoke(certificate.GetPublicKeyString().GetBytes()))
                    {
                        throw new ConnectionNotSecuredException("Login canceled by user",JalrotorExceptionCode.CancelledByUser);
                    }

                    // Reaching this line means the user accepted an untrusted certificate, so the
                    // connection is marked Low instead of failing.
                    this.ConnectionSecurityLevel = ConnectionSecurityLevels.Low;
                }
                else
                {
                    this.ConnectionSecurityLevel = ConnectionSecurityLevels.Good;
                }
                // Storing the raw data lets later handshakes with the same certificate skip Verify
                // and the prompt; a different certificate runs the whole check again and
                // overwrites it. Those skipped checks leave ConnectionSecurityLevel unchanged.
                _confirmedCertificateData = certificate.GetRawCertData();
                _invalidCertAlreadyConfirmed = true;
            }
        }

        /// <summary>
        /// Returns false when either hash is null; otherwise it compares byte by byte, so arrays of
        /// different length are unequal.
        /// </summary>
        public bool CheckUserHashEquals(byte[] checkHash)
        {
            byte[] fileHash = this.GetUserHash();

            if (fileHash == null || checkHash == null)
            {
                return false;
            }            

            return fileHash.SequenceEqual(checkHash);
        }

        /// <summary>
        /// Create an PsrMaintenanceService.
        /// This static method is meant to be used without the other members of the connection.
        /// Meaning, when not logged in. Basically to get some basic information to login
        /// with (like auth-options, host-version etc). Other intralogin stuff should
        /// still use the methods via the (instance-)connection (so to have access to e.g. session-id etc)
        /// </summary>
        public static PsrMaintenanceServiceClient CreatePsrMaintenanceService(string hostOrIp,
            ClientSideCertificateValidation certificateCheckMode, string databaseName,
            Action<X509Certificate2> certificateValidationFunction)
        {
            // Unlike the instance overload, this sets only certificate handling, with no user
            // credentials, and caches nothing; the caller owns the returned client.
            var binding = ServiceClientHelper.CreateServiceBinding(false, true);
            var address = ServiceClientHelper.CreateServiceAddress(hostOrIp, PsrMaintenanceServiceAddress,
                certificateCheckMode);

            var serviceClient = new PsrMaintenanceServiceClient(binding, address);

            // ExceptionMarshallingBehavior is added before the first call, so server faults from
            // SetDatabase already pass through it.
            serviceClient.ChannelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());

            try
            {
                SetCertificateUsage(serviceClient.ClientCredentials, certificateValidationFunction,
                    certificateCheckMode.RevocationMode);

                string clientVersion = VersionHelper.AssemblyFileVersion?.ToString();

                // SetDatabase is the first call on the channel, so connection and certificate
                // failures surface here and reach the catch blocks.
                serviceClient.SetDatabase(databaseName, clientVersion);

                return serviceClient;
            }
            catch (MessageSecurityException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleCreateServiceException(ex);
            }
        }

        #region IDisposable Members
        /// <summary>
        /// The flags are set first, so GetPsrService and GetPsrAuthService throw
        /// CommunicationException from then on even if the closing below fails. CloseSession and
        /// Close run only on an Opened client; a client in any other state is just dropped. Of the
        /// cached clients, only _psrService is handled here.
        /// </summary>
        public virtual void Dispose()
        {
            IsLoggedIn = false;
            IsDisposed = true;

            if (_psrService != null)
            {
                try
                {
                    if (_psrService.State == CommunicationState.Opened)
                    {
                        _psrService?.CloseSession();
                        // SessionId is cleared only after CloseSession has returned, so it stays
                        // set if that call throws.
                        SessionId = null;
                        _psrService.Close();
                    }
                }
                catch (Exception)
                {
                    // swallow any exceptions occuring at dispose
                }
                _psrService = null;
            }
        }

        #endregion

        /// <summary>
        /// Returns false while no license module list has been loaded.
        /// </summary>
        public bool HasModule(Modules module)
        {
            return LicenseModuleList?.Contains(module) ?? false;
        }

        /// <summary>
        /// Entries are matched by token identity on their error args only, so a step entry for the
        /// same token stays and a separate error entry is added beside it. Replacing by index
        /// raises a single Replace change on the observable collection. Example: the first error
        /// for token 7 adds an entry, and a second error for token 7 replaces it.
        /// </summary>
        public void OnProgressException(ProgressTokenErrorArgs args)
        {
            var item = ProgressTasks.FirstOrDefault(p =>
                p.ProgressTokenErrorArgs != null && p.ProgressTokenErrorArgs.TokenIdentity == args.TokenIdentity);
            if (item != null)
            {
                ProgressTasks[ProgressTasks.IndexOf(item)] = new ServerProgressTask { ProgressTokenErrorArgs = args };
            }
            else
            {
                ProgressTasks.Add(new ServerProgressTask { ProgressTokenErrorArgs = args });
            }

            RaiseProgressExceptionEvent(args);
        }

        public void OnProgressFinished(int tokenIdentity)
        {
            // ToList takes a snapshot, because removing from the collection while enumerating it
            // would throw. Both the step entry and the error entry of the token match, so
            // finishing token 7 can remove two entries and raise the finished event twice.
            foreach (ServerProgressTask progressTask in
                ProgressTasks.Where(p => (p.ProgressTokenArgs != null && p.ProgressTokenArgs.TokenIdentity == tokenIdentity) || (p.ProgressTokenErrorArgs != null && p.ProgressTokenErrorArgs.TokenIdentity == tokenIdentity)).ToList())
            {
                ProgressTasks.Remove(progressTask);
                RaiseProgressFinishedEvent(progressTask.ProgressTokenArgs, tokenIdentity);
            }
            // The token is unregistered on the server even when no local entry matched; this uses
            // the cached client directly rather than GetPsrService.
            _psrService.UnregisterProgressToken(tokenIdentity);
        }

        /// <summary>
        /// Keeps one step entry per token: a new step for a known token replaces the old entry, and
        /// an unknown token is appended. Matching ignores error entries.
        /// </summary>
        public void OnProgressStep(ProgressTokenArgs args)
        {
            var item =
                ProgressTasks.FirstOrDefault(
                    p => (p.ProgressTokenArgs != null && p.ProgressTokenArgs.TokenIdentity == args.TokenIdentity));
            if (item != null)
            {
                ProgressTasks[ProgressTasks.IndexOf(item)] = new ServerProgressTask { ProgressTokenArgs = args };
            }
            else
            {
                ProgressTasks.Add(new ServerProgressTask { ProgressTokenArgs = args });
            }

            RaiseProgressEvent(args);
        }

        /// <summary>
        /// The info is stored before the event is raised, so handlers that read LicenseUsageInfo
        /// see the new value.
        /// </summary>
        public void OnLicenseRefresh(LicenseUsageInfo licenseUsageInfo)
        {
            this.LicenseUsageInfo = licenseUsageInfo;
            RaiseLicenseUsageInfoEvent(licenseUsageInfo);
        }

        public void OnServerMessage(ServerMessage message)
        {
            OnServerMessageEvent?.Invoke(this, message);
        }

        /// <summary>
        /// Requires that the PsrService client has been created. The handlers are only stored here;
        /// TriggerInitialCallbacks is a separate call on the service.
        /// </summary>
        public void RegisterCallback(Action<JalrotorContainer, RealtimeEventType> onContainerChanged,
            Action<JalrotorOrganisationUnitUser, RealtimeEventType> onUserChanged,
            Action<JalrotorOrganisationUnitGroup, RealtimeEventType> onGroupChanged, Action<JalrotorRole, RealtimeEventType> onRoleChanged,
            Action<JalrotorDataBinding, RealtimeEventType> onDataBindingUpdated,
            Action<DataRightChangedEvent, RealtimeEventType> onDataRightChanged)
        {
            if (_psrService == null)
            {
                throw new InvalidOperationException("PsrService not opened.");
            }

            this.ContainerChangedAction = onContainerChanged;
            this.GroupChangedAction = onGroupChanged;
            this.UserChangedAction = onUserChanged;
            this.RoleChangedAction = onRoleChanged;
            this.DataBindingChangedAction = onDataBindingUpdated;
            this.DataRightChangedAction = onDataRightChanged;
        }

        public void TriggerInitialCallbacks()
        {
            this._psrService.TriggerInitialCallbacks();
        }

        /// <summary>
        /// Probes whether the maintenance endpoint can be reached within timeout. Security
        /// negotiation and message security failures still count as reachable; only
        /// EndpointNotFoundException yields false, and any other exception propagates.
        /// </summary>
        public bool TryCreatePsrMaintenanceService(string hostOrIp,
            ClientSideCertificateValidation certificateCheckMode, string databaseName, TimeSpan timeout,
            Action<X509Certificate2> certificateValidationFunction)
        {
            var binding = ServiceClientHelper.CreateServiceBinding(true, true);
            var address = ServiceClientHelper.CreateServiceAddress(hostOrIp, PsrMaintenanceServiceAddress,
                certificateCheckMode);

            // Only OpenTimeout is shortened, so the probe fails quickly when the host does not
            // answer.
            binding.OpenTimeout = timeout;

            var serviceClient = new PsrMaintenanceServiceClient(binding, address);

            // No user name or password is sent; the credentials carry only the database name and
            // the certificate callback.
            SetClientCredentials(serviceClient.ClientCredentials, databaseName, null, certificateValidationFunction, null,
                certificateCheckMode.RevocationMode);

            try
            {
                string clientVersion = VersionHelper.AssemblyFileVersion?.ToString();

                serviceClient.SetDatabase(databaseName, clientVersion);
            }
            catch (SecurityNegotiationException)
            {
                // Connect works, but unfortunately this function is not yet available in the server version,
                // returning true to continue connection process
            }
            catch (MessageSecurityException)
            {

            }
            catch (EndpointNotFoundException)
            {
                return false;
            }

            WcfClientHelper.CloseService(serviceClient);
            return true;
        }


        public void UnregisterCallback()
        {
            this.ContainerChangedAction = null;
            this.GroupChangedAction = null;
            this.UserChangedAction = null;
            this.RoleChangedAction = null;
            this.DataBindingChangedAction = null;
            this.DataRightChangedAction = null;
        }

        /// <summary>
        /// Create a readable client version based on assembly version and product version
        /// </summary>
        /// <returns>ProductVersion" ("AssemblyVersion")</returns>
        public string GetClientVersionString()
        {
            string locationClientVersion = "(unknown)";

            Assembly assembly = Assembly.GetExecutingAssembly();

            if (!string.IsNullOrWhiteSpace(assembly.Location))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
                locationClientVersion = versionInfo.ProductVersion + " (" + versionInfo.FileVersion + ")";
            }

            return locationClientVersion;
        }
        #region Eventraisers

        /// <summary>
        /// Null args are replaced by empty ones, so handlers never receive a null payload.
        /// </summary>
        private void RaiseProgressEvent(ProgressTokenArgs progressTokenArgs)
        {
            if (progressTokenArgs == null)
            {
                progressTokenArgs = new ProgressTokenArgs();
            }
            ProgressEvent?.Invoke(this, new ProgressTaskEventArgs(progressTokenArgs));
        }

        private void RaiseProgressExceptionEvent(ProgressTokenErrorArgs e)
        {
            if (e == null)
            {
                e = new ProgressTokenErrorArgs();
            }
            ProgressExceptionEvent?.Invoke(this, new ProgressExceptionEventArgs(e));
        }

        /// <summary>
        /// When a finished task had only error args, new ProgressTokenArgs carrying just the token
        /// identity are sent, so handlers can still tell which token ended.
        /// </summary>
        private void RaiseProgressFinishedEvent(ProgressTokenArgs progressTokenArgs, int tokenIdentity)
        {
            if (progressTokenArgs == null)
            {
                progressTokenArgs = new ProgressTokenArgs() { TokenIdentity = tokenIdentity };
            }
            ProgressFinishedEvent?.Invoke(this, new ProgressTaskEventArgs(progressTokenArgs));
        }

        private void RaiseLicenseUsageInfoEvent(LicenseUsageInfo licenseUsageInfo)
        {
            LicenseUsageInfoEvent?.Invoke(this, licenseUsageInfo);
        }


        /// <summary>
        /// A user name the server does not know returns null, which becomes Guid.Empty here rather
        /// than an error. The id and the current SessionId are then copied into CurrentConnection.
        /// </summary>
        protected void InitializeCurrentUserId(PsrMaintenanceServiceClient maintenanceService, bool resetCurentConnection)
        {
            var currentUserId = maintenanceService.GetOrganisationUnitUserGuid(this.UserName);
            this.CurrentUserId = currentUserId.GetValueOrDefault();
            UpdateCurrentConnection(this.CurrentUserId, resetCurentConnection);

        }

        /// <summary>
        /// Keeps the property and CurrentConnection in step; changing only one would send the
        /// server a different instance id than the client reports.
        /// </summary>
        public void SetClientInstanceId(Guid clientInstanceId)
        {
            this.ClientInstanceId = clientInstanceId;
            this.CurrentConnection.ClientInstanceId = clientInstanceId;
        }

        /// <summary>
        /// Goes through GetPsrService, so this may first create and authenticate the service
        /// client. A null user means the id did not resolve and is reported as wrong login data.
        /// </summary>
        public void InitializeCurrentUser()
        {
            this.CurrentUser = this.GetPsrService().GetOrganisationUnitUser(this.CurrentUserId);
            if (this.CurrentUser == null)
            {
                throw new LoginException(string.Format(ConnectionResource.WrongLoginData, string.Empty));
            }
        }

        /// <summary>
        /// Only an update for the user already held replaces CurrentUser; a null user or another
        /// user's update is ignored. CurrentUser must be set before this is called.
        /// </summary>
        public void UpdateCurrentUser(JalrotorOrganisationUnitUser user)
        {

            if (user is JalrotorOrganisationUnitUser userItem && this.CurrentUser.Id == userItem.Id)
            {
                this.CurrentUser = userItem;
            }
        }



        /// <summary>
        /// Takes the user's first data binding that has a parent; when there is none, ParentGroup
        /// keeps its previous value.
        /// </summary>
        public void InitializeCurrentUserDetails()
        {
            this.InitializeCurrentUser();
            
            if (this.CurrentUser is null)
            {
                return;
            }
            var binding = this.GetPsrService().GetDataBindingByData(this.CurrentUser.Id, null).FirstOrDefault(d => d.ParentDataId != Guid.Empty);
            if(binding != null)
            {
                this.ParentGroup = this.GetPsrService().GetOrganisationUnitGroup(binding.ParentDataId);
            }
        }

        /// <summary>
        /// Copies the user id and the current SessionId into CurrentConnection, which
        /// CreatePsrService later sends.
        /// </summary>
        internal void UpdateCurrentConnection(Guid userId, bool resetCurrrrrrrentConnection)
        {
            CurrentConnection.ClientOrganisationUnitId = userId;
            CurrentConnection.SessionId = SessionId;
        }
        #endregion


        #region Client Certificate
        /// <summary>
        /// The WCF user name field carries the JSON-serialized ServiceUserInfo with database and
        /// user name, and the password field carries the session key or password, which may be
        /// null.
        /// </summary>
        public static void SetClientCredentials(ClientCredentials credentials, string databaseName, string userName,
            Action<X509Certificate2> certificateValidationFunction, string sessionKeyOrPassword = null, X509RevocationMode? revocationMode = null)
        {
            SetCertificateUsage(credentials, certificateValidationFunction, revocationMode);

            var serviceUserInfo = new ServiceUserInfo
            {
                Database = databaseName,
                Username = userName
            };

            var jsonUserInfo = JsonSerializer.SerializeObject(serviceUserInfo);

            credentials.UserName.UserName = jsonUserInfo;
            credentials.UserName.Password = sessionKeyOrPassword;
        }

        public static void SetCertificateUsage(ClientCredentials credentials,
            Action<X509Certificate2> certificateValidationFunction, X509RevocationMode? revocationMode = null)
        {
            if (credentials == null)
            {
                throw new ArgumentNullException(nameof(credentials));
            }

            // A new authentication object is created only when none exists, so an existing one
            // keeps its other settings and only the three values below change.
            if (credentials.ServiceCertificate.SslCertificateAuthentication == null)
            {
                credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication();
            }

            // Custom mode hands each server certificate to ClientConnectionCertificateValidator,
            // which wraps the given callback, such as ValidateCertificate.
            credentials.ServiceCertificate.SslCertificateAuthentication.CertificateValidationMode =
                X509CertificateValidationMode.Custom;
            credentials.ServiceCertificate.SslCertificateAuthentication.CustomCertificateValidator =
                new ClientConnectionCertificateValidator(certificateValidationFunction);

            // When no revocation mode is given, revocation is not checked.
            credentials.ServiceCertificate.Authentication.RevocationMode =
                revocationMode ?? X509RevocationMode.NoCheck;
        }
        #endregion

        /// <summary>
        /// Returns the exception to throw instead of throwing it, except for migration-mode and
        /// database-firewall exceptions, which it rethrows directly so callers see their own type.
        /// </summary>
        private static Exception HandleCreateServiceException(Exception exc)
        {
            if (exc is JalrotorExceptionRemoteConnectionInMigrationMode)
            {
                throw exc;
            }

            if (exc is JalrotorExceptionConnectionBlockedByDatabaseFirewall)
            {
                throw exc;
            }

            // Customize error messages form service calls
            if (exc is JalrotorExceptionClientVersionServerVersionMismatch fEx)
            {
                string code = fEx.ExceptionCode.ToString();
                return new LoginException(string.Format(ConnectionResource
                    .ResourceManager.GetString(code) ?? $"Resource not found: {code}", fEx.ClientFileVersion, fEx.MinimumAllowedClientFileVersion, fEx.ServerFileVersion), fEx);
            }

            // Known fault code names map to fixed login messages. A locked user keeps the server's
            // message, with the code namespace carried in the inner exception. Any other code name
            // is appended, together with the inner message, to the wrong-login text.
            if (exc.InnerException is FaultException innerFault)
            {
                switch (innerFault.Code.Name)
                {
                    case "PsrFaultCodeUserOrPasswordWrong":
                        return new LoginException(string.Format(ConnectionResource.WrongLoginData, string.Empty));
                    case "PsrFaultCodeUserIsExpired":
                        return new LoginException(ExceptionResource.AuthenticationUserIsDeactivatedOrExpired);
                    case "PsrFaultCodeUserIsLocked":
                        return new LoginException(innerFault.Message, new Exception(innerFault.Code.Namespace));
                    default:
                        return new LoginException(string.Format(ConnectionResource.WrongLoginData, innerFault.Code.Name + " - " + exc.InnerException?.Message));
                }
            }

            // Fallback: the outer and inner messages go into the wrong-login text, and the
            // original exception is kept as the inner exception.
            return new LoginException(string.Format(ConnectionResource.WrongLoginData, $"{exc.Message} {exc.InnerException?.Message}"), exc);
        }

        /// <summary>
        /// Needs a working PsrService client and returns the service's result unchanged.
        /// </summary>
        public string ForkSession()
        {
            return this.GetPsrService().ForkSession();
        }

        /// <summary>
        /// Sets the expired flag once, under IsSessionExpiredOnServerLock; the unlocked first check
        /// keeps the already-expired path free of locking. Nothing here clears the flag, so later
        /// GetPsrService calls throw JalrotorExceptionSessionTimeout.
        /// </summary>
        public void SessionExpired()
        {
            if (this.ConnectionState.IsSessionExpiredOnServer)
            {
                return;
            }

            lock (this.ConnectionState.IsSessionExpiredOnServerLock)
            {
                if (this.ConnectionState.IsSessionExpiredOnServer)
                {
                    return;
                }

                this.ConnectionState.IsSessionExpiredOnServer = true;

                if (this.OnSessionExpired != null)
                {
                    // Run OnSessionExpired on background thread since this
                    // function can get called from the main UI thread, when
                    // checking for StoreChanges, which in turn might cause
                    // a deadlock.
                    new Thread(() =>
                    {
                        this.OnSessionExpired();
                    }).Start();
                }
            }
        }

        /// <summary>
        /// Acts only after CreatePsrService has authenticated successfully once, so a wrong
        /// password at first login does not trigger CredentialsBecameInvalid. After that it sets
        /// HasInvalidCredentials once and runs the hook on a new thread.
        /// </summary>
        public void OnInvalidCredentials()
        {
            if (!this.ConnectionState.WasAbleToAuthenticateWithPsrServiceWithCredentials ||
                this.ConnectionState.HasInvalidCredentials)
            {
                return;
            }

            lock (this.ConnectionState.HasInvalidCredentialsLock)
            {
                if (this.ConnectionState.HasInvalidCredentials)
                {
                    // Already set invalid by other thread
                    return;
                }

                this.ConnectionState.HasInvalidCredentials = true;
                // Run CredentialsBecameInvalid() on background thread since this
                // function can get called from the main UI thread, when
                // checking for StoreChanges, which in turn might cause
                // a deadlock.
                new Thread(this.CredentialsBecameInvalid).Start();
            }
        }

        /// <summary>
        /// Called before every PsrService access, so an expired session fails locally without a
        /// server round trip.
        /// </summary>
        private void VerifySessionNotExpired()
        {
            if (this.ConnectionState.IsSessionExpiredOnServer)
            {
                throw new JalrotorExceptionSessionTimeout("Your session has expired, please log in again!", JalrotorExceptionCode.SessionTimeout);
            }
        }

        /// <summary>
        /// Throws on expiry first, then on invalid credentials; both states stay set once reached,
        /// so every later call throws.
        /// </summary>
        protected void VerifyValidPsrServiceConnection()
        {
            this.VerifySessionNotExpired();

            if (this.ConnectionState.HasInvalidCredentials)
            {
                throw new JalrotorPsrServiceOpenSessionException();
            }
        }

        /// <summary>
        /// Runs the same two checks as VerifyValidPsrServiceConnection, in the same order.
        /// </summary>
        protected void VerifyValidPsrServiceMultifactorAuthConnection()
        {
            this.VerifySessionNotExpired();

            if (this.ConnectionState.HasInvalidCredentials)
            {
                throw new JalrotorPsrServiceOpenSessionException();
            }
        }

        #endregion

        /// <summary>
        /// Sets only certificate validation, with no user credentials; the client is not opened
        /// here.
        /// </summary>
        private PsrAuthServiceClient CreatePsrAuthService()
        {
            var binding = ServiceClientHelper.CreateServiceBinding(false, true);
            var address = ServiceClientHelper.CreateServiceAddress(this.HostIp, PsrAuthServiceAddress,
                this.CertificateCheckMode);
            var serviceClient = new PsrAuthServiceClient(binding, address);

            SetCertificateUsage(serviceClient.ClientCredentials, this.ValidateCertificate,
                this.CertificateCheckMode.RevocationMode);

            serviceClient.ChannelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());

            return serviceClient;
        }

        /// <summary>
        /// Returns null instead of throwing once the connection is disposed. SetCurrentConnection
        /// is the first call on the new channel, so authentication with SessionKey and certificate
        /// validation happen there.
        /// </summary>
        private PsrServiceClient CreatePsrService()
        {
            if (this.IsDisposed)
            {
                return null;
            }

            var binding = ServiceClientHelper.CreateServiceBinding(true, true);
            var address = ServiceClientHelper.CreateServiceAddress(this.HostIp, PsrServiceAddress, this.CertificateCheckMode);
            var serviceClient = new PsrServiceClient(binding, address);

            serviceClient.ChannelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());

            try
            {
                SetClientCredentials(serviceClient.ClientCredentials, this.DatabaseName, this.UserName,
                    this.ValidateCertificate, this.SessionKey, this.CertificateCheckMode.RevocationMode);

                // Session id and key are copied in just before sending, so a re-created client
                // uses the latest values.
                this.CurrentConnection.SessionId = this.SessionId;
                this.CurrentConnection.SessionKey = this.SessionKey;

                serviceClient.SetCurrentConnection(this.CurrentConnection);

                // License edition and modules are refreshed on each client creation, and
                // IsLoggedIn is set only after all these calls have succeeded.
                this.LicenseEditon = serviceClient.GetServerLicenseEdition();
                this.LicenseModuleList = PsrLicense.ConvertIntegerLicenseModules(serviceClient.GetServerLicenseModuleList());
                this.IsLoggedIn = true;


                // Recording a successful authentication enables OnInvalidCredentials for later
                // failures.
                this.ConnectionState.WasAbleToAuthenticateWithPsrServiceWithCredentials = true;
            }
            catch (MessageSecurityException)
            {
                serviceClient = null;
                this.OnInvalidCredentials();
                throw new JalrotorPsrServiceOpenSessionException();
            }
            catch (JalrotorExceptionLicensing)
            {
                throw;
            }
            catch (JalrotorExceptionSessionTimeout)
            {
                this.SessionExpired();
                throw;
            }
            catch (JalrotorExceptionRemoteConnectionInMigrationMode)
            {
                throw;
            }
            catch (JalrotorExceptionConnectionBlockedByDatabaseFirewall)
            {
                throw;
            }
            catch (JalrotorException mEx)
            {
                PsrTrace.ReportMessage(CurrentConnection.InitialCatalog, "Connecting to PSR-service", mEx, PsrTraceCategories.Wcf, EscalationLevels.ErrorMessage);
                throw new LoginException(string.Format(ConnectionResource.WrongLoginData, mEx.Message), mEx);
            }
            catch (Exception ex)
            {
                throw HandleCreateServiceException(ex);
            }

            return serviceClient;
        } 

        /// <summary>
        /// Hook run on a background thread by OnInvalidCredentials; the base implementation does
        /// nothing.
        /// </summary>
        protected virtual void CredentialsBecameInvalid()
        {
        }

        /// <summary>
        /// Closes any previous maintenance client, ignoring errors, before creating a new one; the
        /// field is cleared first, so a failure during creation leaves it null rather than pointing
        /// at the closed client.
        /// </summary>
        protected PsrMaintenanceServiceClient CreatePsrMaintenanceService()
        {
            try
            {
                if (this._maintenanceService != null)
                {
                    WcfClientHelper.CloseService(this._maintenanceService);
                }
            }
            catch (Exception)
            {

            }

            this._maintenanceService = null;

            this._maintenanceService = CreatePsrMaintenanceService(this.HostIp,
                            this.CertificateCheckMode, this.DatabaseName, this.ValidateCertificate);

            // The session id is passed only when one exists; before that, the client is used
            // without a session.
            if (!string.IsNullOrWhiteSpace(this.SessionId))
            {
                this._maintenanceService.SetSessionId(this.ClientInstanceId, this.SessionId);
            }

            return this._maintenanceService;
        }

        /// <summary>
        /// Get the PsrAuthService. Either sets up a new Client with all options, or returns the already existing Client.
        /// </summary>
        /// <returns>PsrAuthService-Client</returns>
        public PsrAuthServiceClient GetPsrAuthService()
        {
            // A cached client is returned only while Opened; any other state, such as Faulted or
            // Closed, leads to a new client. The check repeats inside the lock because another
            // thread may have created one while this one waited.
            if (this.IsDisposed)
            {
                throw new CommunicationException("The PsrAuthServiceClient is already disposed!");
            }

            if (this._psrAuthService != null && this._psrAuthService.State == CommunicationState.Opened)
            {
                return this._psrAuthService;
            }

            lock (this._createPsrAuthServiceLock)
            {
                if (this._psrAuthService != null && this._psrAuthService.State == CommunicationState.Opened)
                {
                    return this._psrAuthService;
                }

                this._psrAuthService = this.CreatePsrAuthService();
            }

            return this._psrAuthService;
        }


        /// <summary>
        /// Unlike GetPsrAuthService, this also checks the expiry and credential state, both before
        /// and inside the lock, since another thread may set them while this one waits. Creation
        /// can throw the login exceptions of CreatePsrService.
        /// </summary>
        public PsrServiceClient GetPsrService()
        {
            if (this.IsDisposed)
            {
                throw new CommunicationException("The PsrServiceClient is already disposed!");
            }

            this.VerifyValidPsrServiceConnection();

            if (this._psrService != null && this._psrService.State == CommunicationState.Opened)
            {
                return this._psrService;
            }

            lock (this._createPsrServiceLock)
            {
                this.VerifyValidPsrServiceConnection();

                if (this._psrService != null && this._psrService.State == CommunicationState.Opened)
                {
                    return this._psrService;
                }

                this._psrService = this.CreatePsrService();
            }
            return this._psrService;
        }

        /// <summary>
        /// This and the next method use the maintenance client cached by the instance
        /// CreatePsrMaintenanceService, which has to have run first.
        /// </summary>
        public byte[] GetOrganisationUnitUserSalt(string userName)
        {
            return this._maintenanceService.GetOrganisationUnitUserSalt(userName);
        }

        public byte[] GetOrganisationUnitServerPublicKey(string userName)
        {
            return this._maintenanceService.GetOrganisationUnitServerPublicKey(userName);
        }

        /// <summary>
        /// Resolves the user id and stores it in CurrentConnection without resetting the
        /// connection.
        /// </summary>
        protected static void InitializeConnection(ClientConnectionBase connection,
            PsrMaintenanceServiceClient maintenanceService)
        {
            connection.InitializeCurrentUserId(maintenanceService, false);
        }

        /// <summary>
        /// Drops the cached client, ignoring close errors, so the next GetPsrService builds a new
        /// one with the current session values.
        /// </summary>
        protected void ResetPsrService()
        {
            try
            {
                this._psrService?.Close();
            }
            catch (Exception)
            {
            }
            this._psrService = null;
        }

        protected void ResetPsrAuthService()
        {
            try
            {
                this._psrAuthService?.Close();
            }
            catch (Exception)
            {
            }
            this._psrAuthService = null;
        }
        /// <summary>
        /// Set by ValidateCertificate: Low after the user accepted a certificate that failed
        /// Verify, Good after Verify succeeded.
        /// </summary>
        public  enum ConnectionSecurityLevels
        {
            Low,
            Good
        }
    }
}
