/*
 * Coordinates single sign-on between client processes in the same Windows terminal session. Each
 * instance records its own login states, pushes changes to peer processes and can ask peers that
 * report a logged-in user for their credential data. Peers are found by process name, excluding
 * the current process. They are accepted only when they share the session and their executable
 * carries the expected certificate thumbprint plus an Authenticode signature that WinVerifyTrust
 * accepts. Credential requests are keyed by a fresh Guid in a pending table, which the incoming
 * LoginWithCredentialData call consumes, so a request must be registered before the peer is asked.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Collections.Generic;
using JalrotorExceptionLib;
using System.Linq;

namespace PsrCredentialExchangeLib
{
    /// <summary>
    /// A singleton: the constructor is private, so the only instance is the one Initialize stores
    /// in Instance.
    /// </summary>
    public class CredentialsExchangeController : IExchangeController
    {
        /// <summary>
        /// Set only by Initialize and left null when construction failed, so callers must check it
        /// before use.
        /// </summary>
        public static CredentialsExchangeController Instance { get; private set; }

        /// <summary>
        /// Receives calls from peer processes and forwards them to this controller; it is started
        /// at the end of the constructor.
        /// </summary>
        private CredentialExchangeService _exchangeService;
        /// <summary>
        /// Process names without extension that are scanned for peers and required again by the
        /// trust check, so a process with any other name is never treated as a peer.
        /// </summary>
        private readonly string[] _fenranoClientExeNames = {"PSRClient", "PSRClientAgent" };
        private readonly ICredentialUiCallback _uiCallback;
        private readonly ICredentialConnectionCallback _connectionCallback;

        /// <summary>
        /// Together with the next flag, this drives the policy in AllowsNewLogin.
        /// </summary>
        private readonly bool _allowsMultipleLogins;
        private readonly bool _allowsMultipleLoginsPerDatabase;

        /// <summary>
        /// Captured once at construction: the pid excludes this process from scans and identifies
        /// it to peers, and the session id restricts peers to the same terminal session.
        /// </summary>
        private readonly int _currentPid;
        private readonly int _currentTerminalSessionId;
        private readonly Guid _clientInstanceId;
        private readonly string _clientType;
        private readonly string _clientVersion;
        /// <summary>
        /// Milliseconds passed to WaitForResult for each credential request, here 10 seconds.
        /// </summary>
        private const int TimeoutMs = 10000;

        /// <summary>
        /// Local login state per database and user pair; a pair with no entry counts as LoggedOut.
        /// </summary>
        private readonly Dictionary<UserLogin, LoginStatus> _loginStatus;
        /// <summary>
        /// Outstanding credential requests keyed by message id; an entry is removed when a matching
        /// answer reaches LoginWithCredentialData.
        /// </summary>
        private readonly Dictionary<Guid, PendingRequest<CredentialData>> _pendingRequests;

        /// <summary>
        /// Creating the controller also starts the exchange service. Any constructor exception
        /// leaves Instance null and is reported at High level; the null-conditional call covers a
        /// null callback. Calling this again replaces the previous instance.
        /// </summary>
        public static void Initialize(ICredentialUiCallback callback, ICredentialConnectionCallback connectionCallback, Guid clientInstanceId, string clientType, string clientVersion, bool allowsMultipleLogins = false, bool allowsMultipleLoginsPerDatabase = false)
        {
            try
            {
                Instance = new CredentialsExchangeController(callback, connectionCallback, clientInstanceId, clientType, clientVersion, allowsMultipleLogins, allowsMultipleLoginsPerDatabase);
            }
            catch (Exception e)
            {
                Instance = null;
                callback?.ShowError(new JalrotorException("Initialize", JalrotorExceptionCode.CredExchangControllerInitializeFailed, e), ErrorLevel.High);
            }
        }

        private LoginStatus GetLoginStatus(string databaseName, string userName)
        {
            var userLogin = new UserLogin(databaseName, userName);
            if (_loginStatus.ContainsKey(userLogin))
                return _loginStatus[userLogin];
            else
                return LoginStatus.LoggedOut;
        }

        /// <summary>
        /// Inserts or overwrites the pair's state under a lock on the table, then by default sends
        /// the new state to every trusted peer; passing false updates only the local table.
        /// </summary>
        public void LoginStatusChanged(string databaseName, string userName, LoginStatus loginStatus, bool informOtherClients = true)
        {
            var userLogin = new UserLogin(databaseName, userName);
            lock (_loginStatus)
            {
                if (_loginStatus.ContainsKey(userLogin))
                    _loginStatus[userLogin] = loginStatus;
                else
                    _loginStatus.Add(userLogin, loginStatus);
            }

            if(informOtherClients)
                InformOtherClientsAboutLoginStatusChange(databaseName, userName, loginStatus);
        }

        private CredentialsExchangeController(ICredentialUiCallback uiCallback, ICredentialConnectionCallback connectionCallback, Guid clientInstanceId, string clientType, string clientVersion, bool allowsMultipleLogins, bool allowsMultipleLoginsPerDatabase)
        {
            _loginStatus = new Dictionary<UserLogin, LoginStatus>();
            _pendingRequests = new Dictionary<Guid, PendingRequest<CredentialData>>();

            _allowsMultipleLogins = allowsMultipleLogins;
            _allowsMultipleLoginsPerDatabase = allowsMultipleLoginsPerDatabase;
            var currentParentProcess = Process.GetCurrentProcess();
            _currentPid = currentParentProcess.Id;
            _currentTerminalSessionId = currentParentProcess.SessionId;
            _clientInstanceId = clientInstanceId;
            _clientType = clientType;
            _clientVersion = clientVersion;

            _uiCallback = uiCallback;
            _connectionCallback = connectionCallback;

            // The service is created and started only after every field is assigned, because it
            // holds this controller and forwards peer calls to it.
            _exchangeService = new CredentialExchangeService(this);
            _exchangeService.StartService();
        }

        /// <summary>
        /// A lazy iterator: each trusted peer is queried only as the caller enumerates, so
        /// AskOtherClientsForCredentialData stops querying after its first success. With a null
        /// userLogin, any LoggedIn entry qualifies; otherwise that exact pair must be LoggedIn. For
        /// example, a peer reporting {(DB1, alice): LoggedIn, (DB2, bob): LoggedOut} is yielded for
        /// null and for (DB1, alice), but not for (DB2, bob). A peer whose query throws is reported
        /// and skipped.
        /// </summary>
        public IEnumerable<int> GetPidsWhereUserLoggedIn(UserLogin userLogin)
        {
            var otherFenranoSignedClientExes = ScanForOtherFenranoSignedClientExeWithSameTerminalSessionId();
            foreach (var process in otherFenranoSignedClientExes)
            {
                var pid = process.Id;
                var hasUserLoggedIn = false;
                try
                {
                    var loginStatus = AskClientForLoginStatus(process.Id);

                    if ((userLogin == null &&
                         (loginStatus.Values.Any(x => x == LoginStatus.LoggedIn)))
                        ||
                        (userLogin != null &&
                         loginStatus.ContainsKey(userLogin) &&
                         loginStatus[userLogin] == LoginStatus.LoggedIn))
                    {
                        hasUserLoggedIn = true;
                    }
                }
                catch (Exception e)
                {
                    _uiCallback.ShowError(new JalrotorException("ErrorWhileRequestingLoginStatus", JalrotorExceptionCode.RequestLoginStatusFromOtherClientFailed, e), ErrorLevel.Medium);
                }

                if (hasUserLoggedIn)
                    yield return pid;
            }
        }

        /// <summary>
        /// Runs on the thread pool and asks each logged-in peer in turn, completing true at the
        /// first non-null credential data. It completes false when no peer is found, none returns
        /// data, or an error is caught; each request waits with TimeoutMs.
        /// </summary>
        public Task<bool> AskOtherClientsForCredentialData(UserLogin userLogin = null)
        {
            return Task.Run(() =>
            {
                try
                {
                    var pidsWhereUserIsLoggedIn = GetPidsWhereUserLoggedIn(userLogin);

                    foreach (var pid in pidsWhereUserIsLoggedIn)
                    {
                        var response = RequestCredentials(pid, userLogin);

                        if (response != null)
                            return true;
                    }
                }
                catch (Exception e)
                {
                    _uiCallback.ShowError(new JalrotorException("RequestCredentials", JalrotorExceptionCode.CredExchangeRequestCredentialsFailed, e), ErrorLevel.Medium);
                }
                return false;
            });
        }

        private CredentialData RequestCredentials(int pid, UserLogin userLogin)
        {
            // The entry is registered before the peer is contacted, so an answer that arrives
            // through LoginWithCredentialData while this thread is still sending finds it.
            var messageId = Guid.NewGuid();
            var pendingRequest = new PendingRequest<CredentialData>();
            lock (_pendingRequests)
                _pendingRequests.Add(messageId, pendingRequest);
            AskClientForCredentialData(messageId, pid, userLogin);
            return pendingRequest.WaitForResult(TimeoutMs);
        }

        /// <summary>
        /// Sends this process's pid and client identity so the peer can verify the requester and
        /// pass the details to its callback; the answer comes back later through
        /// LoginWithCredentialData, not as a return value.
        /// </summary>
        private void AskClientForCredentialData(Guid messageId, int pid, UserLogin userLogin)
        {
            var client = new CredentialExchangeClient(pid);
                client.RequestCredentials(messageId, _currentPid, _clientInstanceId, _clientType, _clientVersion, userLogin);
        }

        private Dictionary<UserLogin, LoginStatus> AskClientForLoginStatus(int pid)
        {
            var client = new CredentialExchangeClient(pid);
            return client.GetCurrentLoginStatus();
        }

        /// <summary>
        /// Errors are reported per peer and the loop continues, so one unreachable peer does not
        /// stop the others from being informed.
        /// </summary>
        private void InformOtherClientsAboutLoginStatusChange(string databaseName, string userName, LoginStatus loginStatus)
        {
            var otherFenranoSignedClientExes = ScanForOtherFenranoSignedClientExeWithSameTerminalSessionId();
            foreach (var process in otherFenranoSignedClientExes)
            {
                try
                {
                    InformClientAboutLoginStatusChange(process.Id, databaseName, userName, loginStatus);
                }
                catch (Exception e)
                {
                    _uiCallback.ShowError(new JalrotorException("InformOtherClientsAboutLoginStatusChange", JalrotorExceptionCode.CredExchangeInformClientAboutLoginStatusChangeFailed, e), ErrorLevel.Medium);
                }
            }
        }

        private void InformClientAboutLoginStatusChange(int pid, string databaseName, string userName, LoginStatus loginStatus)
        {
            var client = new CredentialExchangeClient(pid);
            client.LoginStatusChanged(_currentPid, databaseName, userName, loginStatus);
        }

        /// <summary>
        /// The requester's pid is checked before any credential data is fetched; untrusted requests
        /// are dropped without a reply or report.
        /// </summary>
        private void SendCredentialDataToClientIfTrusted(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin requestedUserLogin)
        {
            if (IsExeWithPidFenranoSignedAndInCurrentTerminalSession(pid))
                SendCredentialDataToClient(messageId, pid, clientInstanceId, clientType, clientVersion, requestedUserLogin);
        }

        /// <summary>
        /// Credential data comes from the connection callback for the requester's identity; null
        /// means nothing is sent, and a failed send is reported, not thrown.
        /// </summary>
        private void SendCredentialDataToClient(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin requestedUserLogin)
        {
            var client = new CredentialExchangeClient(pid);
            var credentialData = _connectionCallback.GetCredentialData(clientInstanceId, clientType, clientVersion, requestedUserLogin);
            if (credentialData != null)
            {
                try
                {
                    client.LoginWithCredentialData(messageId, credentialData);
                }
                catch (Exception e)
                {
                    _uiCallback.ShowError(new JalrotorException("SendCredentialDataToClient", JalrotorExceptionCode.CredExchangeSendCredentialDataFailed, e), ErrorLevel.Medium);
                }
            }
        }

        /// <summary>
        /// Collects processes for every configured name, then drops the current pid and untrusted
        /// ones. For example, with two PSRClient processes (one being this process) and one
        /// PSRClientAgent running, at most two peers remain. If enumeration throws, the error is
        /// reported and an empty list is returned.
        /// </summary>
        private List<Process> ScanForOtherFenranoSignedClientExeWithSameTerminalSessionId()
        {
            try
            {
                return _fenranoClientExeNames
                    .SelectMany(Process.GetProcessesByName)
                    .Where(x => x.Id != _currentPid)
                    .Where(IsExeWithProcessFenranoSignedAndInCurrentTerminalSession)
                    .ToList();
            }
            catch (Exception e)
            {
                _uiCallback.ShowError(new JalrotorException("ScanForOtherFenranoSignedClientExe", JalrotorExceptionCode.CredExchangeScanForOtherFenranoSignedClientExeFailed, e), ErrorLevel.Medium);
            }
            return new List<Process>();
        }

        /// <summary>
        /// Returns false without reporting when the pid no longer exists (GetProcessById throws) or
        /// any check fails.
        /// </summary>
        private bool IsExeWithPidFenranoSignedAndInCurrentTerminalSession(int pid)
        {
            try
            {
                var process = Process.GetProcessById(pid);
                return IsExeWithProcessFenranoSignedAndInCurrentTerminalSession(process);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Cheap checks come first: session, then name, then the signature of the MainModule file.
        /// Reading MainModule can throw when the process cannot be inspected. The catch reports the
        /// error, then tries the path again only for the log text, falling back to placeholder
        /// text.
        /// </summary>
        private bool IsExeWithProcessFenranoSignedAndInCurrentTerminalSession(Process process)
        {
            try
            {
                if (process.SessionId != _currentTerminalSessionId)
                    return false;
                var name = process.ProcessName;
                if (!_fenranoClientExeNames.Contains(name))
                    return false;
                return IsExeWithPathFenranoSigned(process.Id, process.MainModule.FileName);
            }
            catch (Exception e)
            {
                _uiCallback.ShowError(new JalrotorException("IsExeWithProcessFenranoSigned", JalrotorExceptionCode.CredExchangeCheckProcessForFenranoSignatureFailed, e), ErrorLevel.Medium);
                string exePath;
                try
                {
                    exePath = process.MainModule?.FileName;
                }
                catch (Exception)
                {
                    exePath = null;
                }
                LogInfoNotFenranoSigned(process.Id, exePath ?? "unkonwn process path");

                return false;
            }
        }

        /// <summary>
        /// The thumbprint is the signer certificate hash as uppercase two-digit hex, so bytes 0x0A,
        /// 0xFF give "0AFF"; the comparison ignores case. An unsigned or unreadable file throws in
        /// CreateFromSignedFile and yields false after reporting and logging.
        /// </summary>
        private bool IsExeWithPathFenranoSigned(int pid, string exePath)
        {
            string certHash;
            try
            {
                certHash = string.Concat(Array.ConvertAll(X509Certificate.CreateFromSignedFile(exePath).GetCertHash(), x => x.ToString("X2")));
            }
            catch (Exception e)
            {
                _uiCallback.ShowError(new JalrotorException("IsExeWithPathFenranoSigned", JalrotorExceptionCode.CredExchangeCheckProcessForFenranoSignatureFailed, e), ErrorLevel.Medium);
                LogInfoNotFenranoSigned(pid, exePath);

                return false;
            }
            // The certificate read from the file says nothing about its contents: the file's signature must verify too.
            var ret = string.Equals(certHash, "4EC0FD62BD3DF40556E04300405CA2128D8C9AB6", StringComparison.OrdinalIgnoreCase) && IsAuthenticodeSignatureValid(exePath);
            if (!ret)
                LogInfoNotFenranoSigned(pid, exePath);
            return ret;
        }

        /// <summary>
        /// Policy identifier that selects generic Authenticode verification in WinVerifyTrust.
        /// </summary>
        private static readonly Guid WinTrustActionGenericVerifyV2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        /// <summary>
        /// Suppresses any trust dialog.
        /// </summary>
        private const int WtdUiNone = 2;
        /// <summary>
        /// Tells WinVerifyTrust that FileInfo points to a WinTrustFileInfo.
        /// </summary>
        private const int WtdChoiceFile = 1;

        /// <summary>
        /// Returns 0 when the file's signature is trusted; any other value counts as failure here.
        /// </summary>
        [DllImport("wintrust.dll")]
        private static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid actionId, ref WinTrustData data);

        /// <summary>
        /// Mirrors the native file-info structure, so field order and sizes must not change;
        /// CbStruct holds the structure's own size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustFileInfo
        {
            public int CbStruct;
            public IntPtr FilePath;
            public IntPtr File;
            public IntPtr KnownSubject;
        }

        /// <summary>
        /// Mirrors the native trust-data structure. Fields left at zero mean no revocation checks
        /// and no state action, so no state handle is kept that would need closing.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WinTrustData
        {
            public int CbStruct;
            public IntPtr PolicyCallbackData;
            public IntPtr SipClientData;
            public int UiChoice;
            public int RevocationChecks;
            public int UnionChoice;
            public IntPtr FileInfo;
            public int StateAction;
            public IntPtr StateData;
            public IntPtr UrlReference;
            public int ProvFlags;
            public int UiContext;
        }

        /// <summary>
        /// Copies the path into unmanaged UTF-16 memory and builds the file-info structure in a
        /// separate unmanaged block that data points to. The finally frees both blocks even if the
        /// call throws. StructureToPtr gets false because the new block holds no earlier structure
        /// to release.
        /// </summary>
        private static bool IsAuthenticodeSignatureValid(string exePath)
        {
            var filePath = Marshal.StringToHGlobalUni(exePath);
            var fileInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                Marshal.StructureToPtr(new WinTrustFileInfo { CbStruct = Marshal.SizeOf(typeof(WinTrustFileInfo)), FilePath = filePath }, fileInfo, false);
                var data = new WinTrustData { CbStruct = Marshal.SizeOf(typeof(WinTrustData)), UiChoice = WtdUiNone, UnionChoice = WtdChoiceFile, FileInfo = fileInfo };
                return WinVerifyTrust(IntPtr.Zero, WinTrustActionGenericVerifyV2, ref data) == 0;
            }
            finally
            {
                Marshal.FreeHGlobal(fileInfo);
                Marshal.FreeHGlobal(filePath);
            }
        }

        /// <summary>
        /// Writes an informational log entry only; it never changes the trust result.
        /// </summary>
        private void LogInfoNotFenranoSigned(int pid, string exePath)
        {
            _uiCallback.LogInfo($"Process with pid: {pid} at {exePath} is not signed with FENRANO certificate");
        }

        /// <summary>
        /// With multiple logins off, any pair in LoggingIn or LoggedIn blocks a new login. With
        /// only multiple logins on, any such pair on the same database blocks it. With both flags
        /// on, only the exact pair must be LoggedOut. For example, given {(DB1, alice): LoggedIn},
        /// a request for (DB1, bob) is refused with only the first flag, allowed with both, and
        /// refused with neither.
        /// </summary>
        private bool AllowsNewLogin(string databaseName, string userName)
        {
            if (_allowsMultipleLogins)
            {
                if (_allowsMultipleLoginsPerDatabase)
                    return GetLoginStatus(databaseName, userName) == LoginStatus.LoggedOut;
                else
                    return _loginStatus.Where(x => x.Key.DatabaseName == databaseName).All(x => x.Value != LoginStatus.LoggingIn && x.Value != LoginStatus.LoggedIn);
            }
            return _loginStatus.Values.All(x => x != LoginStatus.LoggingIn && x != LoginStatus.LoggedIn);
        }
        
        /// <summary>
        /// Called by the service when a peer requests credentials; trust is checked before anything
        /// is answered.
        /// </summary>
        public void OnClientRequestedCredentials(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin userLogin)
        {
            SendCredentialDataToClientIfTrusted(messageId, pid, clientInstanceId, clientType, clientVersion, userLogin);
        }

        /// <summary>
        /// Acts only on LoggedIn announcements from trusted peers. When local policy permits, it
        /// asks that peer for the pair's credentials and registers a pending entry so the reply is
        /// accepted in LoginWithCredentialData, where the login then happens; nothing waits on this
        /// entry.
        /// </summary>
        public void OnClientLoginStatusChanged(int pid, string databaseName, string userName, LoginStatus loginStatus)
        {
            if (loginStatus != LoginStatus.LoggedIn)
                return;

            if (!IsExeWithPidFenranoSignedAndInCurrentTerminalSession(pid))
                return;

            if (AllowsNewLogin(databaseName, userName))
            {
                var messageId = Guid.NewGuid();
                lock (_pendingRequests)
                    _pendingRequests.Add(messageId, new PendingRequest<CredentialData>());
                AskClientForCredentialData(messageId, pid, new UserLogin(databaseName, userName));
            }
            else
            {
                _uiCallback.LogInfo("Did not perform credential exchange login, because there is already a user logged into the database: " + databaseName + " and username: " + userName);
            }
        }

        /// <summary>
        /// Only replies whose message id is pending are used, so unsolicited data is ignored.
        /// Removing the entry under the lock lets each answer be consumed once. The waiting request
        /// is answered even with null before null stops processing, and the login policy is checked
        /// again when the data arrives.
        /// </summary>
        public void LoginWithCredentialData(Guid messageId, CredentialData credentialData)
        {
            try
            {
                PendingRequest<CredentialData> pendingRequest;
                lock (_pendingRequests)
                {
                    if (!_pendingRequests.TryGetValue(messageId, out pendingRequest))
                        return;
                    _pendingRequests.Remove(messageId);
                }
                pendingRequest.AnswerRequest(credentialData);

                if (credentialData == null)
                    return;

                // Copies the top-level session id into the auth options before they are passed to
                // the UI callback.
                if (credentialData.AuthOptionList != null)
                    credentialData.AuthOptionList.SessionId = credentialData.SessionId;

                if (AllowsNewLogin(credentialData.DatabaseName, credentialData.UserName))
                {
                    _uiCallback.LoginWithCredentialData(credentialData);
                }
            }
            catch (Exception e)
            {
                _uiCallback.ShowError(new JalrotorException("LoginWithCredentialData", JalrotorExceptionCode.CredExchangeLoginWithCredentialDataFailed, e), ErrorLevel.Medium);
            }
        }

        /// <summary>
        /// Returns the live table itself, not a copy, so callers see later updates.
        /// </summary>
        public Dictionary<UserLogin, LoginStatus> GetCurrentLoginStatus()
        {
            return _loginStatus ?? new Dictionary<UserLogin, LoginStatus>();
        }
    }
}
