/*
 * Drives a multi-step login against a remote authentication service. The caller calls
 * SetConnection, then repeatedly asks GetNextRequirement for a form, fills it and passes it to
 * Authenticate, until no requirement is left. Every server answer goes through
 * AfterResultReceived, which throws on a failed login, keeps the newest session id and appends the
 * answer to a step list. The last non-failed step decides how the next requirement is parsed and
 * which server requirement a filled form is matched against. GetNextRequirement answers some
 * requirements without user input: a stored autologin hash, a smart card with exactly one
 * certificate, or a PKI certificate; a user-key signature challenge is answered during parsing. On
 * a completed result the key helper and connection are initialised and IsAuthenticated raises a
 * property change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using BradeVel;
using JalrotorStringLib;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.Authentication.AuthFields;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthCredentialRequirement;
using PsrAuthenticationObjectLib.Authentication.Interfaces;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrAuthenticationObjectLib.Authentication.Enums;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrCertificateLib;
using PsrClientLib;
using PsrKeyLib;
using PsrServiceClientLayer.Authentication.Automatic;
using PsrServiceClientLayer.Authentication.BindingObjects;
using PsrServiceClientLayer.Authentication.Interfaces;
using PsrServiceClientLayer.Authentication.Models;
using PsrServiceClientLayer.Service;
using PsrServiceHelperLib;
using JalrotorExceptionLib;
using MtoSerializationLib;
using TorsaRo;
using TorsaRo.RSA;
using TorsaRo.PBKDF2;
using AlleLio.Language;
using AuthenticationField = PsrServiceClientLayer.Authentication.BindingObjects.AuthenticationField;
using ServerAuthenticationField = PsrAuthenticationObjectLib.Authentication.AuthFields.AuthenticationField;

namespace PsrServiceClientLayer.Authentication
{
    /// <summary>
    /// Authentiation must always happen the same way every time for every login and every authentication factor
    /// So this class creates the actual flow of authentication
    /// </summary>
    public class AuthenticationFlow : IAuthenticationFlow, INotifyPropertyChanged
    {
        #region MEMBERS
        /// <summary>
        /// Set by SetConnection; GetNextRequirement and Authenticate throw if it is still null, and
        /// every request builder reads database, user name and client details from it.
        /// </summary>
        private Connection _connection;
        private string _username;
        /// <summary>
        /// Cleared by RestartAuthentication, replaced by any non-blank SessionId found in a server
        /// result, and copied into each outgoing request by FillRequest when not empty.
        /// </summary>
        private string _sessionId;
        /// <summary>
        /// Plain password bytes kept from a typed password (password-hash or AD form) until
        /// completion, when in normal mode they are encrypted with the user's RSA key into the
        /// login data and the field is cleared.
        /// </summary>
        private byte[] _password;
        private PsrKeyHelper _keyHelper;
        /// <summary>
        /// The user's private key, taken from a matching autologin or decrypted from the server's
        /// challenge; it is later used to initialise the current user keys and is re-encrypted when
        /// the password is changed.
        /// </summary>
        private byte[] _userKey;
        private readonly AuthenticationFlowConfig _config;
        /// <summary>
        /// Makes sure the stored autologin is sent at most once per restart, whichever of the two
        /// autologin branches fires; without it GetNextRequirement could keep resubmitting the same
        /// stored data.
        /// </summary>
        private bool _alreadyTriedAutoLogin;
        /// <summary>
        /// Server results that passed the error check, in arrival order; an empty list tells
        /// GetNextRequirement that the first request has not been sent yet.
        /// </summary>
        private readonly List<AuthenticationResult> _authenticationSteps;
        /// <summary>
        /// Latest filled form per AuthType; a repeated type replaces the earlier entry, and
        /// DecryptUserKey reads the password from here.
        /// </summary>
        private readonly Dictionary<string, FillableAuthentication> _filledAuthentications;
        private string _userInfo;
        private bool _isAuthenticated;
        private AuthenticatedLoginData _authenticatedLoginData;
        /// <summary>
        /// Any value other than Normal makes completion skip the key helper, connection keys, login
        /// data and smart card watcher, while IsAuthenticated still becomes true.
        /// </summary>
        private AuthenticatorOperationMode _operationMode;

        /// <summary>
        /// will set to global state from some other class.
        /// Nonsense because it trows exceptions if it is not set.
        /// </summary>
        public static SmartCardMonitorInstance SmartCardMonitorInstance { get; set; }
        #endregion

        #region EVENTS

        /// <summary>
        /// Raised through OnPropertyChanged by the UserInfo and IsAuthenticated setters.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region PROPERTIES

        /// <summary>
        /// Reset to an empty string on every restart; the setter raises PropertyChanged even when
        /// the value does not change.
        /// </summary>
        public string UserInfo
        {
            get => _userInfo;
            private set
            {
                _userInfo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Becomes true only in AfterResultReceived on a completed result and false on every
        /// restart; each assignment notifies listeners.
        /// </summary>
        public bool IsAuthenticated
        {
            get => _isAuthenticated;
            private set
            {
                _isAuthenticated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Refuses to hand out partially filled data: while IsAuthenticated is false it throws, and
        /// each restart replaces the object with a new empty one.
        /// </summary>
        public AuthenticatedLoginData AuthenticatedLoginData
        {
            get
            {
                if (IsAuthenticated)
                    return _authenticatedLoginData;

                throw new JalrotorException("authentication data can only be access when logged in");
            }
        }
        #endregion
        
        /// <summary>
        /// create a new instance of the authentication
        /// </summary>
        /// <param name="config">contains the configuration for the authentication</param>
        public AuthenticationFlow(AuthenticationFlowConfig config)
        {
            // The config is kept as given; autologin lookups read it through null-conditional
            // access.
            this._config = config;
            this._authenticationSteps = new List<AuthenticationResult>();
            this._filledAuthentications = new Dictionary<string, FillableAuthentication>();
            this._username = "";
            this._keyHelper = new PsrKeyHelper();
            // Puts the flow into its start state: no session, no password, no steps, no filled
            // forms, not authenticated.
            RestartAuthentication();
        }

        #region public functions WITHOUT return types

        /// <summary>
        /// set the connection to the service wich provides the authentication
        /// </summary>
        /// <param name="hostIp">ip of the server</param>
        /// <param name="database">database on the server</param>
        /// <param name="username">username on th server</param>
        /// <param name="clientType">type of the client</param>
        /// <param name="clientSideCertificateValidation">will be redirected to the connection. should perform the test to determine if the certificate is valid</param>
        /// <param name="connectionNotSecure">will be redirected to the connection.  eg. does not uses an magic byte to show secure connection</param>
        /// <param name="sessionId">the session id if the client is alread authenticated</param>
        /// <param name="operationMode">the operation mode for the authentication to determine if the authentication should influece the current session</param>
        /// <param name="resolveHost">must be false on client side</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void SetConnection(string hostIp, string database, string username, string clientType,
            ClientSideCertificateValidation clientSideCertificateValidation, Func<byte[], bool> connectionNotSecure,
            string sessionId = null, AuthenticatorOperationMode operationMode = AuthenticatorOperationMode.Normal, bool resolveHost = true)
        {
            // Only null or empty strings are rejected here; whitespace-only values are passed on
            // to Connection.CreateConnection.
            if (string.IsNullOrEmpty(hostIp))
                throw new ArgumentNullException(nameof(hostIp));
            if (string.IsNullOrEmpty(database))
                throw new ArgumentNullException(nameof(database));
            if (string.IsNullOrEmpty(username))
                throw new ArgumentNullException(nameof(username));
            if (string.IsNullOrEmpty(clientType))
                throw new ArgumentNullException(nameof(clientType));

            // A new connection replaces any earlier one, and the restart below discards the steps
            // gathered on the old one.
            _connection = Connection.CreateConnection(hostIp, clientSideCertificateValidation, database, username, clientType, connectionNotSecure, null, resolveHost);

            // The restart must run before the session id is stored, because RestartAuthentication
            // sets _sessionId to null; in the other order the given session id would be lost.
            RestartAuthentication();
            // The user name survives restarts, so it is set here and later used by FillRequest and
            // the completed login data.
            _username = username;
            _sessionId = sessionId;
            _operationMode = operationMode;

        }

        /// <summary>
        /// gets the next authentication requirement for the authentication alla server side
        /// </summary>
        /// <returns>the next requirement. if the user is authenticated the requirements is null</returns>
        /// <exception cref="JalrotorExceptionNull">throws if the connection is not set via SetConnection yet</exception>
        public AuthenticationRequirements GetNextRequirement()
        {
            // Precondition: SetConnection must have run, since every step below talks to the
            // service through the connection.
            if (_connection == null) throw new JalrotorExceptionNull("connection to auth-service is needed. Did you forget to call SetConnection?");

            // With no recorded steps this call opens the flow; later calls skip straight to
            // parsing the last step.
            if (_authenticationSteps.Count == 0)
            {
                FirstAuthenticatorRequest firstRequest = CreateAuthenticationRequest<FirstAuthenticatorRequest>();

                // The first request only carries the fields FillRequest stamps: database, user,
                // operation mode, session id if known, and client information.
                AuthenticationResult firstResult = _connection.AuthOperations.GetFirstAuthentication(firstRequest);

                // The server public key is loaded into the key helper before the first result is
                // recorded, because a completed result in AfterResultReceived hands
                // GetServerPublicKey to the connection and initialises it.
                byte[] serverPublicKey = _connection.AuthOperations.GetServerPublicKey(_connection.DatabaseName);
                _keyHelper.InitializeServerPublicKey(serverPublicKey);

                // Records the first answer; a login-failed answer throws from here before it is
                // stored.
                AfterResultReceived(firstResult);

            }

            // Parsing may itself send a user-key signature answer and add steps; a null result
            // means the last step was completed or of a type that needs no input.
            AuthenticationRequirements authenticationRequirement = ParseAuthenticationResult(GetLastAuthenticationStepWhichIsNotLoginFailed());

            // try to login with the stored autologin data
            if (authenticationRequirement != null)
            {
                // Stored-hash autologin runs only if the server offers a password-hash credential
                // as a dynamic form, a stored entry matches this host, database and user, and no
                // autologin was tried since the last restart.
                var requirement = authenticationRequirement.PossibleRequirements.FirstOrDefault((x) => x.AuthType == nameof(PasswordHashCredentialRequirement)) as DynamicFillableAuthentication;
                if(requirement != null)
                {
                    AutoLogonData autoLogonData = GetMatchingAutoLogin();
                    if (autoLogonData != null && !_alreadyTriedAutoLogin)
                    {
                        _alreadyTriedAutoLogin = true;
                        // The plain "password" field is replaced by a base64 "password-hash"
                        // field, so the credential builder takes the branch that sends the stored
                        // hash as is and initialises the user hash from it; for example stored
                        // bytes {1,2,3} are sent as "AQID".
                        requirement.Fields = requirement.Fields.Where((x) => x.Key != "password").ToList();
                        AuthenticationField passwordHashField = new AuthenticationField
                        {
                            FieldType = AuthenticationFieldType.Password,
                            Key = "password-hash",
                            Value = Convert.ToBase64String(autoLogonData.UserHash)
                        };
                        requirement.Fields.Add(passwordHashField);

                        try
                        {
                            // Any exception, including the one thrown for a rejected login, drops
                            // the stored autologin from the config and reports it through
                            // OnInvalidAutologin, after which the flow continues as if none had
                            // existed.
                            Authenticate(requirement);
                        }
                        catch (Exception)
                        {
                            _config.AutoLogin = null;
                            _config.OnInvalidAutologin(autoLogonData);
                        }

                        // Re-reads the last step after the attempt: success gives the next factor
                        // or null, failure falls back to the unchanged requirement, and the flag
                        // blocks a second try.
                        return GetNextRequirement();
                    }
                }
            }

            if (authenticationRequirement != null)
            {
                // AD variant of the autologin: the stored bytes are sent in a "password-encrypted"
                // field, which the AD branch decodes and feeds to the key helper as the encrypted
                // AD password.
                var requirement = authenticationRequirement.PossibleRequirements.FirstOrDefault((x) => x.AuthType == nameof(AdPasswordCredentialRequirement)) as DynamicFillableAuthentication;
                if (requirement != null)
                {
                    AutoLogonData autoLogonData = GetMatchingAutoLogin();
                    if (autoLogonData != null && !_alreadyTriedAutoLogin)
                    {
                        _alreadyTriedAutoLogin = true;
                        requirement.Fields = requirement.Fields.Where((x) => x.Key != "password").ToList();
                        AuthenticationField passwordHashField = new AuthenticationField
                        {
                            FieldType = AuthenticationFieldType.Password,
                            Key = "password-encrypted",
                            Value = Convert.ToBase64String(autoLogonData.UserHash)
                        };
                        requirement.Fields.Add(passwordHashField);

                        try
                        {
                            // Same error handling as the password-hash autologin: any failure
                            // forgets the stored entry and reports it.
                            Authenticate(requirement);
                        }
                        catch (Exception)
                        {
                            _config.AutoLogin = null;
                            _config.OnInvalidAutologin(autoLogonData);
                        }

                        // Recursion picks up whatever the server answered, exactly as in the
                        // branch above.
                        return GetNextRequirement();
                    }
                }
            }

            // try smart card authentication
            FillableSmartCardCredential smartCardRequirement = authenticationRequirement?.PossibleRequirements.FirstOrDefault((x) => x.AuthType == nameof(SmartCardCredentialRequirement)) as FillableSmartCardCredential;
            // When exactly one certificate is listed there is nothing to choose, so its value
            // ("subject;thumbprint;provider") becomes the selected provider and is sent at once;
            // with zero or several certificates the requirement goes back to the caller.
            if (smartCardRequirement != null && smartCardRequirement.Fields.Count == 1)
                {
                    smartCardRequirement.SelectedProvider = smartCardRequirement.Fields.First().Value;
                    Authenticate(smartCardRequirement);
                    return GetNextRequirement();
                }

            // try pki auth
            FillablePkiCredential pkiCredential = authenticationRequirement?.PossibleRequirements.FirstOrDefault((x) => x.AuthType == nameof(PkiCredentialRequirement)) as FillablePkiCredential;
            // A PKI credential is always sent without asking, since the server requirement already
            // names the certificate thumbprint; a certificate that is not found makes Authenticate
            // throw.
            if (pkiCredential != null)
            {
                Authenticate(pkiCredential);
                return GetNextRequirement();
            }

            // Whatever reaches this point needs user input, or is null once nothing more is
            // required.
            return authenticationRequirement;
        }

        /// <summary>
        /// get the maching autologin if available
        /// </summary>
        /// <returns>returns null if no matching autologin is available</returns>
        public AutoLogonData GetMatchingAutoLogin()
        {
           // Tolerates a missing config or autologin entry by returning null; the comparison below
           // assumes SetConnection has already run.
           AutoLogonData autoLogonData = _config?.AutoLogin;
           if (autoLogonData == null)
               return null;

           // Host is compared exactly, database and user name case-insensitively via ToLower; for
           // example database "Main" matches a stored "main", and null on both sides also counts
           // as equal.
           if (_connection.HostIp == autoLogonData.HostIp && _connection.DatabaseName?.ToLower() == autoLogonData.DatabaseName?.ToLower() &&
               _connection.UserName?.ToLower() == autoLogonData.UserName?.ToLower())
           {
               return autoLogonData;
           }

           return null;
        }

        /// <summary>
        /// Skips failed-login results so that a retry after wrong input is matched against the same
        /// requirement as before.
        /// </summary>
        private AuthenticationResult GetLastAuthenticationStepWhichIsNotLoginFailed()
        {
            return _authenticationSteps.FindLast(authResult => !(authResult is AuthenticationResultLoginFailed));
        }

        private int GetFactorPositionRequired()
        {
            return _authenticationSteps.Count(x => !(x is AuthenticationResultLoginFailed));
        }

        /// <summary>
        /// do the authentication for a fields
        /// </summary>
        /// <param name="filledAuthentication">the filled authentication fields with user input</param>
        /// <exception cref="JalrotorExceptionNull"></exception>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void Authenticate(FillableAuthentication filledAuthentication)
        {
            if (_connection == null) throw new JalrotorExceptionNull("connection to auth-service is needed");
            if (filledAuthentication == null) throw new JalrotorExceptionNull("requirement needs to be filled");

            // Dictionary.Add throws on a duplicate key, so an earlier form of the same type is
            // removed first and the newest input wins.
            if (_filledAuthentications.ContainsKey(filledAuthentication.AuthType))
            {
                _filledAuthentications.Remove(filledAuthentication.AuthType);
            }

            _filledAuthentications.Add(filledAuthentication.AuthType, filledAuthentication);

            var lastAuthenticationResult = GetLastAuthenticationStepWhichIsNotLoginFailed();

            // Once the login is completed a further form is stored but nothing is sent.
            if (lastAuthenticationResult is AuthenticationResultCompleted)
                return;

            // get the target requirement for the authentication
            if (lastAuthenticationResult is PossibleAuthCredentialRequirements possibleCredentialAuthentication)
            {
                // Forms are matched to server requirements by class name: AuthType was set from
                // the requirement's type name when it was parsed, for example
                // "PasswordHashCredentialRequirement".
                var serverCredentialRequest = possibleCredentialAuthentication.PossibleAuthenticationCredentialRequirements.FirstOrDefault((req) =>
                    req.GetType().Name == filledAuthentication.AuthType);
                if (serverCredentialRequest == null)
                    throw new JalrotorExceptionNull("server credential requirement not found");

                AuthCredential credential = CreateAuthCredentialFromRequirementAndFill(serverCredentialRequest, filledAuthentication);
                if (credential == null)
                    throw new JalrotorExceptionNull("credential unknown");

                // Sending records the answer; a failed login throws from there, and the form stays
                // stored for a retry.
                SendAuthenticationInformation(credential);
                return;
            }
            
            // Configuration path for enrolling or changing a factor; if the last step is neither
            // requirement list, nothing is sent and the call returns silently.
            if (lastAuthenticationResult is PossibleAuthConfigurationRequirements possibleConfigAuthentication)
            {
                var serverConfigRequirement = possibleConfigAuthentication.PossibleAuthenticationConfigurationRequirements.FirstOrDefault((req)=>
                    req.GetType().Name == filledAuthentication.AuthType);
                if (serverConfigRequirement == null)
                    throw new JalrotorExceptionNull("server configuration requirement not found");
                
                // create request and fill request
                AuthenticationConfiguration config = CreateAuthConfigFromRequirementAndFill(serverConfigRequirement, filledAuthentication);

                SendConfigurationInformation(config);
            }
        }

        /// <summary>
        /// completly restart the authentication
        /// </summary>
        public void RestartAuthentication()
        {
            // Resets everything tied to one login attempt but keeps the connection, user name and
            // operation mode, so the flow can start over without another SetConnection.
            _alreadyTriedAutoLogin = false;
            _sessionId = null;
            _authenticatedLoginData = new AuthenticatedLoginData();
            // A new key helper drops the loaded server public key; since the step list is cleared
            // too, the next GetNextRequirement fetches it again.
            _keyHelper = new PsrKeyHelper();
            _password = null;
            _authenticationSteps.Clear();
            _filledAuthentications.Clear();
            UserInfo = "";

            // Assigned last so listeners see the flag change after all other state is already
            // reset.
            IsAuthenticated = false;
        }

        /// <summary>
        /// get the autologin from the config if available
        /// </summary>
        /// <returns></returns>
        public AutoLogonData GetAutoLogin()
        {
            // Unlike GetMatchingAutoLogin, returns the stored entry without comparing it to the
            // current connection.
            return _config?.AutoLogin;
        }

        #endregion

        #region private functions WITHOUT return types

        private void SendConfigurationInformation(AuthenticationConfiguration config)
        {
            // The server answer goes through AfterResultReceived, so a failed configuration throws
            // and a successful one becomes the new last step.
            AuthenticationResult result = _connection.AuthOperations.ConfigureAuthentication(config);

            AfterResultReceived(result);
        }

        private void SendAuthenticationInformation(AuthCredential credential)
        {
            // Same pattern as configuration: send the credential, then record or reject the
            // answer.
            AuthenticationResult result = _connection.AuthOperations.Authenticate(credential);

            AfterResultReceived(result);
        }

        /// <summary>
        /// Answers the server's user-key challenge to prove possession of the user's private key.
        /// </summary>
        private void SendUserKeySignatureChallenge(AuthenticationUserKeySignatureRequirement userKeySignatureRequirement)
        {
            // The connection takes the session id from the challenge before the answer is sent, so
            // the signature call runs in that session.
            _connection.SessionId = userKeySignatureRequirement.SessionId;

            // With a matching autologin the stored private key is used as is; otherwise the key
            // sent by the server is decrypted with the typed password.
            AutoLogonData autoLogonData = GetMatchingAutoLogin();
            if(autoLogonData != null)
                _userKey = autoLogonData.UserPrivateKey;
            else
                _userKey = DecryptUserKey(userKeySignatureRequirement.UserKey);

            AuthenticationUserKeySignatureCredential credential = CreateAuthenticationRequest<AuthenticationUserKeySignatureCredential>();

            // The server's challenge and its own signature are echoed back unchanged next to the
            // user's signature.
            credential.Challenge = userKeySignatureRequirement.Challenge;

            credential.ChallengeSignature = userKeySignatureRequirement.ChallengeSignature;

            JalrotorRsa rsa = PsrKeyHelper.ReadUserKey(_userKey);
            // The challenge is signed with the user key read by PsrKeyHelper.ReadUserKey.
            credential.UserKeyChallengeSignature = rsa.SignData(userKeySignatureRequirement.Challenge);

            AuthenticationResult result = _connection.AuthOperations.AuthenticateUserKeySignatureCredential(credential);

            // The answer, usually a completed result, is recorded, so parsing can continue from
            // it.
            AfterResultReceived(result);
        }

        /// <summary>
        /// get string by exception code enum
        /// </summary>
        /// <param name="exceptionCode"></param>
        /// <returns></returns>
        private string GetExceptionMessageByInt(int? exceptionCode)
        {
            try
            {
                // A missing code yields null, which leaves the requirement's WarningMessage empty.
                if (!exceptionCode.HasValue)
                    return null;

                // The number is cast to the exception code enum and its name looked up in the
                // resource; missing text falls back to the UnknownError format with that name, and
                // an int outside the enum becomes its digits as the name.
                JalrotorExceptionCode exCode = (JalrotorExceptionCode) exceptionCode.Value;
                var message = ExceptionResource.ResourceManager.GetString(exCode.ToString());
                return !string.IsNullOrEmpty(message) ? message : string.Format(ExceptionResource.UnknownError, exCode.ToString());

            }
            catch (Exception ex)
            {
                // Any failure during lookup still yields a message, built from UnknownError and
                // the exception text.
                return string.Format(ExceptionResource.UnknownError, ex.Message);
            }
        }


        private void AfterResultReceived(AuthenticationResult result)
        {
            // Null answers are neither checked nor recorded.
            if (result == null)
                return;

            // A failed login throws here before anything is stored, so the session id and step
            // list stay as they were.
            CheckAuthResultForErrors(result);

            // Blank session ids are ignored, so a later result without one keeps the earlier
            // session.
            if (!string.IsNullOrWhiteSpace(result.SessionId))
            {
                _sessionId = result.SessionId;
            }

            if (result is AuthenticationResultCompleted completed)
            {
                if (_operationMode == AuthenticatorOperationMode.Normal)
                {
                    // The key helper gets the user keys before its methods are handed to the
                    // connection and the connection is initialised, so the connection starts from
                    // a fully set up helper.
                    _keyHelper.InitializeCurrentUserKeys(completed.UserId, _userKey, completed.EncryptedRoleRightKey);

                    _connection.SessionKey = completed.SessionKey;
                    _connection.GetUserHash = _keyHelper.GetUserHash;
                    _connection.GetUserHashSigned = _keyHelper.GetUserHashSigned;
                    _connection.GetUserKey = _keyHelper.GetUserKey;
                    _connection.GetServerPublicKey = _keyHelper.GetServerPublicKey;
                    _connection.Initialize();

                    _authenticatedLoginData.UserName = _username;
                    _authenticatedLoginData.UserId = completed.UserId;
                    _authenticatedLoginData.Connection = _connection;
                    _authenticatedLoginData.SessionId = completed.SessionId;
                    _authenticatedLoginData.KeyHelper = _keyHelper;

                    // Only typed passwords reach here; they are encrypted with the current user's
                    // RSA key for the login data and then cleared, so the plain bytes are not
                    // kept.
                    if (_password != null)
                    {
                        _authenticatedLoginData.EncryptedPassword = _keyHelper.CurrentUserKey.GetRsa().Encrypt(_password);
                        _password = null;
                    }

                    // The smart card watcher is started on every completion in normal mode,
                    // whichever factor was used.
                    SmartCardMonitorInstance.InitializeWatcher();
                }

                IsAuthenticated = true;
            }

            // finally save that step
            _authenticationSteps.Add(result);
        }

        /// <summary>
        /// Decrypt the user key with the filled password field or not decrypt and return it
        /// </summary>
        /// <returns>decrypted user key</returns>
        private byte[] DecryptUserKey(byte[] encryptedUserKey)
        {
            // Uses the first stored form; only a password-hash form leads to decryption, so for
            // other factors the key comes back exactly as the server sent it.
            var passwordCred = _filledAuthentications.FirstOrDefault().Value as DynamicFillableAuthentication;
            if (passwordCred != null && passwordCred.AuthType == typeof(PasswordHashCredentialRequirement).Name)
            {
                // The text of the single "password" field is turned into bytes and used as the
                // decryption password; several fields with that key make SingleOrDefault throw.
                return TorsaRo.JalrotorEncryption.DecryptWithPassword(JalrotorStringFunc.GetBytes(passwordCred.Fields?.SingleOrDefault(f => f.Key == "password")?.Value), encryptedUserKey);
            }

            return encryptedUserKey;
        }

        /// <summary>
        /// create configuration for an credential using explicit for each type
        /// </summary>
        /// <param name="serverConfigRequirement"></param>
        /// <param name="clientConfig"></param>
        /// <returns></returns>
        private AuthenticationConfiguration CreateAuthConfigFromRequirementAndFill(AuthConfigurationRequirement serverConfigRequirement, FillableAuthentication clientConfig)
        {
            // Builds a configuration request by the runtime type of the filled form; a server
            // requirement of the wrong type throws InvalidOperationException.
            AuthenticationConfiguration config = null;
            if (clientConfig is FillableSmartCardCredential smartCardCredential)
            {
                if(!(serverConfigRequirement is SmartCardConfigurationRequirement serverSMConfReq))
                    throw new InvalidOperationException($"expected requirement to be of type {nameof(SmartCardConfigurationRequirement)}");
                // A smart card configuration needs a selected provider entry; an empty selection
                // throws ArgumentOutOfRangeException.
                if (string.IsNullOrEmpty(smartCardCredential.SelectedProvider))
                    throw new ArgumentOutOfRangeException(serverConfigRequirement.GetType().ToString());

                // Loads the card certificate named by the selection and lets the card sign the
                // server challenge.
                if(!SmartCardMonitorInstance.InitializeSmartcardCertificate(smartCardCredential.SelectedProvider))
                    throw new InvalidOperationException("providername and cert not found on the pc");

                byte[] challengeSign = SmartCardMonitorInstance.GetSignatureForData(serverSMConfReq.Challenge);

                byte[] smartCardCertificateRawData = SmartCardMonitorInstance.SmartCardCertificate.RawData;

                // The empty configuration already holds the requirement's challenge data, and the
                // card's signature and certificate then overwrite the copied values.
                config = CreateEmptyAuthConfiguration(serverConfigRequirement);
                
                if(config is SmartCardConfiguration smartCardConfiguration)
                {
                    smartCardConfiguration.ChallengeCertSignature = challengeSign;
                    smartCardConfiguration.UserCertificateRawData = smartCardCertificateRawData;
                }

                // Copies user-entered values for the requirement's resend fields into the
                // configuration.
                FillFields(smartCardCredential.Fields, serverConfigRequirement, config);
            }
            else if (clientConfig is DynamicFillableAuthentication dynamicFillable)
            {
                config = CreateEmptyAuthConfiguration(serverConfigRequirement);
                FillFields(dynamicFillable.Fields, serverConfigRequirement, config);
            }
            else if (clientConfig is FillableChangePasswordAuthentication changePasswordFillable)
            {
                // A validation error set on the form blocks the change before any hashing.
                if(changePasswordFillable.ValidationError != null )
                    throw new JalrotorException("The entered password is not valid", JalrotorExceptionCode.UserPasswordInsufficientToChange);
                var passwordHashConfiguration = new PasswordHashAuthConfiguration();

                // The new password bytes run through the PBKDF2 helper; its Key becomes the stored
                // hash and its Salt is sent alongside so the server can keep both.
                var pbkdf2 = new JalrotorPbkdf2(JalrotorStringFunc.GetBytes(changePasswordFillable.NewPassword), 100000, 16, 32);

                // The private key is re-encrypted under the new password, so the next login can
                // decrypt it in DecryptUserKey; this relies on _userKey having been set by the
                // earlier challenge.
                passwordHashConfiguration.UserKey = JalrotorEncryption.EncryptWithPassword(JalrotorStringFunc.GetBytes(changePasswordFillable.NewPassword), _userKey);

                passwordHashConfiguration.PasswordHash = pbkdf2.Key;
                passwordHashConfiguration.PasswordSalt = pbkdf2.Salt;

                config = passwordHashConfiguration;
            }
            else if (clientConfig is FillablePkiConfiguration pkiConfiguration)
            {
                // A PKI configuration needs a certificate chosen by the user.
                if(pkiConfiguration.Certificate == null)
                    throw new InvalidOperationException("no selected certificate set");

                if(!(serverConfigRequirement is PkiConfigurationRequirement pkiServerConfReq))
                    throw new InvalidOperationException("expected requirement to be of tpe PkiConfigurationRequirement");

                if(!(CreateEmptyAuthConfiguration(serverConfigRequirement) is PkiConfiguration pkiConfig))
                    throw new InvalidOperationException("expected to be of tpe PkiConfiguration");

                pkiConfig.UserCertificateRawData = pkiConfiguration.Certificate.RawData;
                // Only an RSACryptoServiceProvider private key can sign here; with any other key,
                // or an unknown hash name for which HashAlgorithm.Create returns null,
                // ChallengeCertSignature stays unset.
                RSACryptoServiceProvider certProvider = pkiConfiguration.Certificate.PrivateKey as RSACryptoServiceProvider;

                using (HashAlgorithm hash = HashAlgorithm.Create(pkiConfig.HashAlgorithm))
                {
                    if (hash != null)
                    {
                        byte[] hashByteArray = hash.ComputeHash(pkiServerConfReq.Challenge);
                        if (certProvider != null)
                        {
                            // The challenge hash is signed with the algorithm's OID from
                            // CryptoConfig, for example the name "SHA256" maps to its OID.
                            pkiConfig.ChallengeCertSignature = certProvider.SignHash(hashByteArray, CryptoConfig.MapNameToOID(pkiConfig.HashAlgorithm));
                        }
                    }
                }
                pkiConfig.ChallengeDbSignature= pkiServerConfReq.ChallengeDbSignature;
                pkiConfig.Challenge = pkiServerConfReq.Challenge;

                config = pkiConfig;

            }
            else
            {
                // Form types other than the four above are rejected.
                throw new ArgumentOutOfRangeException(clientConfig.GetType().ToString());
            }

            // Non-dynamic forms also receive every resend field of the server requirement as it
            // stands; dynamic forms already got theirs with the user's values.
            if (!(clientConfig is DynamicFillableAuthentication))
            {
                FillFields(serverConfigRequirement, config);
            }

            // Stamping runs last so database, user, mode, session and client details are set on
            // whichever object was built.
            FillRequest(config);

            return config;
        }

        /// <summary>
        /// create credential from given req using expliticit checks.
        /// </summary>
        /// <param name="serverCredentialRequest"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        private AuthCredential CreateAuthCredentialFromRequirementAndFill(AuthCredentialRequirement serverCredentialRequest, FillableAuthentication req)
        {
            // Builds a credential for the filled form; as for configurations, a server requirement
            // of the wrong type throws.
            AuthCredential credential = null;
            if (req is FillableSmartCardCredential smartCardCredential)
            {
                if(!(serverCredentialRequest is SmartCardCredentialRequirement serverSmartCardCredentialRequirement))
                    throw new InvalidOperationException($"expected requirement to be of type {nameof(SmartCardCredentialRequirement)}");

                // Same provider check as for smart card configuration; the selection names the
                // certificate and provider to use.
                if (string.IsNullOrEmpty(smartCardCredential.SelectedProvider))
                    throw new ArgumentOutOfRangeException(req.GetType().ToString());

                if(!SmartCardMonitorInstance.InitializeSmartcardCertificate(smartCardCredential.SelectedProvider))
                    throw new InvalidOperationException("providername and cert not found on the pc");

                byte[] challengeSign = SmartCardMonitorInstance.GetSignatureForData(serverSmartCardCredentialRequirement.Challenge);

                byte[] smartCardCertificateRawData = SmartCardMonitorInstance.SmartCardCertificate.RawData;

                // The challenge and the database's challenge signature come from the server
                // requirement; the card supplies its signature and certificate.
                SmartCardCredential scCred = new SmartCardCredential
                {
                    Challenge = serverSmartCardCredentialRequirement.Challenge, 
                    ChallengeCertSignature = challengeSign,
                    UserCertificateRawData = smartCardCertificateRawData,
                    ChallengeDbSignature = serverSmartCardCredentialRequirement.ChallengeSignatureFromDb
                };

                FillRequest(scCred);

                credential = scCred;
            }
            else if (req is FillablePkiCredential)
            {
                if(!(serverCredentialRequest is PkiCredentialRequirement pkiServerConfReq))
                    throw new InvalidOperationException("expected requirement to be of tpe PkiConfigurationRequirement");

                PkiCredential pkiCred = new PkiCredential();

                // The certificate is looked up by the requirement's thumbprint in the current
                // user's store, limited to valid certificates when the requirement asks for it.
                X509Certificate2 cert = CertificateHelper.GetCertificateByThumbPrint(pkiServerConfReq.CertificateThumbPrint, pkiServerConfReq.AllowOnlyValidCertificates,
                    StoreLocation.CurrentUser);

                // A missing certificate throws an exception carrying
                // PkiCertificateNotFoundForUser.
                if (cert == null)
                {
                    throw new JalrotorException("", JalrotorExceptionCode.PkiCertificateNotFoundForUser);
                }

                 var certProvider = cert.PrivateKey as RSACryptoServiceProvider;

               // Same signing as for PKI configuration: hash the challenge, then sign the hash
               // with the certificate's RSA key if both are available.
               using (HashAlgorithm hash = HashAlgorithm.Create(pkiServerConfReq.HashAlgorithm))
                {
                    if (hash != null)
                    {
                        byte[] hashByteArray = hash.ComputeHash(pkiServerConfReq.Challenge);
                        if (certProvider != null)
                        {
                            pkiCred.ChallengeCertSignature = certProvider.SignHash(hashByteArray, CryptoConfig.MapNameToOID(pkiServerConfReq.HashAlgorithm));
                        }
                    }
                }
               pkiCred.ChallengeDbSignature = pkiServerConfReq.ChallengeDbSignature;
               pkiCred.Challenge = pkiServerConfReq.Challenge;
               pkiCred.CertificateThumbPrint= pkiServerConfReq.CertificateThumbPrint;
               credential = pkiCred;
               // Stamping comes after all credential fields are set.
               FillRequest(credential);

            }
            else if (req is DynamicFillableAuthentication dynFillable)
            {
                if (serverCredentialRequest is PasswordHashCredentialRequirement pwhServerCredReq)
                {
                    // A typed password is hashed with the server's salt through
                    // HashPasswordForE2EUser, which also keeps the plain bytes and sets up the key
                    // helper.
                    if (dynFillable.Fields.Any((x) => x.Key == "password"))
                    {
                        credential = CreateAuthenticationRequest<PasswordHashCredential>(dynFillable.Fields,
                            new SetterDictionary<PasswordHashCredential>
                            {
                                { "password", (cred, input) =>
                                {
                                    cred.PasswordHash =
                                        HashPasswordForE2EUser(JalrotorStringFunc.GetBytes(input),
                                            pwhServerCredReq.PasswordSalt);
                                }}
                            });
                    }
                    else
                    {
                        // Without a "password" field the form comes from the autologin, so the
                        // base64 hash is decoded and also becomes the key helper's user hash.
                        credential = CreateAuthenticationRequest<PasswordHashCredential>(dynFillable.Fields,
                            new SetterDictionary<PasswordHashCredential>
                            {
                                { "password-hash", (cred, input) =>
                                    {
                                        cred.PasswordHash = Convert.FromBase64String(input);
                                        _keyHelper.InitializeUserHash(cred.PasswordHash);
                                    }},
                            }
                        );
                    }
                }
                else
                {
                    if (serverCredentialRequest is AdPasswordCredentialRequirement)
                    {
                        var passwordField = dynFillable.Fields.FirstOrDefault((f) => f.Key == "password");
                        if (passwordField != null)
                        {
                            // The plain AD password is kept and, with the user's AD profile public
                            // key from the service, initialises the user hash.
                            _password = JalrotorStringFunc.GetBytes(passwordField.Value);
                            // set initial hash keys to get the profile key
                            byte[] userAdProfilePublicKey = _connection.AuthOperations.GetUserAdProfilePublicKey(_connection.DatabaseName, _connection.UserName);

                            _keyHelper.InitializeUserHashForAdUserWithPlainAdPassword(_password, userAdProfilePublicKey);
                        }
                        else
                        {
                            // Without a plain password the encrypted value comes from the form, or
                            // from the server requirement's preset "password-encrypted" field when
                            // the form has none.
                            _password = null;
                            // try to init with the encryption password hash field if available
                            // else initialize the hash with the hash from the ad logon server
                            var passwordHashField = dynFillable.Fields.FirstOrDefault((f) => f.Key == "password-encrypted")?.Value;
                            if (string.IsNullOrEmpty(passwordHashField))
                            {
                               passwordHashField = serverCredentialRequest.RequiredFieldsFromUser["password-encrypted"];
                            }

                            credential = CreateEmptyAuthCredential(serverCredentialRequest);
                            FillRequest(credential);
                            FillFields(dynFillable.Fields, serverCredentialRequest, credential);
                            // Sets the chosen encrypted value under "password-encrypted",
                            // replacing whatever FillFields copied for that key.
                            credential.RequiredFieldsFromUser.Set("password-encrypted", new ServerAuthenticationField(AuthenticationFieldType.Password,passwordHashField, true, true));

                            // set client hash as server did before initializing the logon
                            byte[] encryptedAdPassword = Convert.FromBase64String(passwordHashField);
                            // The client derives its user hash from the same encrypted AD password
                            // that is being sent.
                            _keyHelper.InitializeUserHashForAdUserWithEncryptedAdPassword(encryptedAdPassword);

                            // Returns early because this credential is complete; falling through
                            // would replace it with a new empty one.
                            return credential;
                        }
                    }

                    // All other dynamic forms, including AD with a plain password, get an empty
                    // credential of the matching type, stamped and filled with the user's values.
                    credential = CreateEmptyAuthCredential(serverCredentialRequest);
                    FillRequest(credential);
                    FillFields(dynFillable.Fields, serverCredentialRequest, credential);
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException(req.GetType().ToString());
            }

            return credential;
        }


        /// <summary>
        /// Maps a configuration requirement to its configuration class; the checks use "is" and run
        /// in order, so the first matching type in the chain wins.
        /// </summary>
        private AuthenticationConfiguration CreateEmptyAuthConfiguration<T>(T configRequirement)
            where T : AuthConfigurationRequirement
        {
            Type t = null;
            if (configRequirement is AppAuthConfigurationRequirement)
                t = typeof(AppAuthConfiguration);
            else if (configRequirement is Fido2ConfigurationRequirement)
                throw new InvalidOperationException("Fido2 in wpfclient why did the client get a Fido2ConfigurationRequirement??");
            else if (configRequirement is GoogleAuthConfigurationRequirement)
                t = typeof(GoogleAuthConfiguration);
            else if (configRequirement is PasswordHashAuthConfigurationRequirement)
                t = typeof(PasswordHashAuthConfiguration);
            else if (configRequirement is PkiConfigurationRequirement)
                t = typeof(PkiConfiguration);
            else if (configRequirement is RsaSecurIdTokenConfigurationRequirement)
                t = typeof(RsaSecurIdTokenConfiguration);
            else if (configRequirement is SafeNetOneTimePasswordConfigurationRequirement)
                t = typeof(SafeNetOneTimePasswordConfiguration);
            else if (configRequirement is SmartCardConfigurationRequirement)
                t = typeof(SmartCardConfiguration);
            else if (configRequirement is YubicoOneTimePasswordConfigurationRequirement)
                t = typeof(YubicoOneTimePasswordConfiguration); 
            else if (configRequirement is DeleteFactorConfigurationRequirement)
                t = typeof(DeleteFactorConfiguration);
            else
                throw new ArgumentOutOfRangeException();

            // Activator needs a public parameterless constructor on each mapped class.
            AuthenticationConfiguration config = (AuthenticationConfiguration) Activator.CreateInstance(t);

            // An empty field collection is created so the fill steps can add or set fields.
            config.RequiredFieldsFromUser = new AuthenticationFieldCollection();

            // Secret and user identity from the requirement are forwarded into the matching
            // configuration.
            if (config is GoogleAuthConfiguration googleConfig && configRequirement is GoogleAuthConfigurationRequirement googleConfReq)
            {
                googleConfig.Secret = googleConfReq.Secret;
                googleConfig.UserIdentity = googleConfReq.UserIdentity;

            }

            // Challenge data from the requirement is copied so the smart card configuration can be
            // answered; the card's own signature later overwrites its copy.
            if (configRequirement is SmartCardConfigurationRequirement scReq)
            {
                if (config is SmartCardConfiguration smartCardConf)
                {
                    smartCardConf.Challenge = scReq.Challenge;
                    smartCardConf.ChallengeDbSignature = scReq.ChallengeDbSignature;
                    smartCardConf.ChallengeCertSignature = scReq.ChallengeCertSignature;
                    smartCardConf.UserCertificateRawData = scReq.UserCertificateRawData;
                }
            }

            // Challenge, database signature and hash algorithm are copied so the PKI branch can
            // hash and sign with the same algorithm.
            if (configRequirement is PkiConfigurationRequirement pkiReq)
            {
                if (config is PkiConfiguration pkiConf)
                {
                    pkiConf.Challenge = pkiReq.Challenge;
                    pkiConf.ChallengeDbSignature = pkiReq.ChallengeDbSignature;
                    pkiConf.HashAlgorithm = pkiReq.HashAlgorithm;
                }
            }

            return config;
        }

        /// <summary>
        /// Maps a credential requirement to its credential class by exact type, so a subclass of
        /// any listed requirement is rejected with ArgumentOutOfRangeException.
        /// </summary>
        private AuthCredential CreateEmptyAuthCredential<T>(T credentialRequirement)
            where T : AuthCredentialRequirement
        {
            Type reqType = credentialRequirement.GetType();
            Type cType = null;
            if (reqType == typeof(AdPasswordCredentialRequirement))
                cType = typeof(AdPasswordCredential);
            else if (reqType == typeof(Fido2CredentialRequirement))
                cType = typeof(Fido2Credential);
            else if (reqType == typeof(GoogleAuthCredentialRequirement))
                cType = typeof(GoogleAuthCredential);
            else if (reqType == typeof(PasswordHashCredentialRequirement))
                cType = typeof(PasswordHashCredential);
            else if (reqType == typeof(PkiCredentialRequirement))
                cType = typeof(PkiCredential);
            else if (reqType == typeof(RsaSecurIdTokenCredentialRequirement))
                cType = typeof(RsaSecurIdTokenCredential);
            else if (reqType == typeof(SafeNetOneTimePasswordCredentialRequirement))
                cType = typeof(SafeNetOneTimePasswordCredential);
            else if (reqType == typeof(SmartCardCredentialRequirement))
                cType = typeof(SmartCardCredential);
            else if (reqType == typeof(YubicoOneTimePasswordCredentialRequirement))
                cType = typeof(YubicoOneTimePasswordCredential);
            else if (reqType == typeof(LoginTokenCredentialRequirement))
                cType = typeof(LoginTokenCredential);
            else if (reqType == typeof(RadiusTokenCredentialRequirement))
                cType = typeof(RadiusTokenCredential);
           
            if (cType == null)
            {
                throw new ArgumentOutOfRangeException();
            }

            AuthCredential credential = (AuthCredential) Activator.CreateInstance(cType);

            // An empty field collection is created for the later fill steps.
            credential.RequiredFieldsFromUser = new AuthenticationFieldCollection();

            // The token type is forwarded so the login-token credential states which token it
            // carries.
            if (credentialRequirement is LoginTokenCredentialRequirement ltReq)
            {
                LoginTokenCredential ltCred = credential as LoginTokenCredential;
                if (ltCred != null)
                {
                    ltCred.TokenType = ltReq.TokenType;
                }
            }

            return credential;
        }

        /// <summary>
        /// Copies each resend field of the source into the target as the same field object,
        /// overwriting any field already stored under that key.
        /// </summary>
        private void FillFields(IObjectWithRequiredFields fillFieldSource, IObjectWithRequiredFields fillTarget)
        {
            foreach (KeyValuePair<string, ServerAuthenticationField> pairAuthField in fillFieldSource
                .RequiredFieldsFromUser.AuthenticationFields)
            {
                string key = pairAuthField.Key;
                ServerAuthenticationField authenticationField = pairAuthField.Value;

                if (authenticationField.ResendField)
                {
                    fillTarget.RequiredFieldsFromUser.Set(key, authenticationField);
                }

            }
        }

        /// <summary>
        /// For each resend field that is not a file and has a user field with the same key, writes
        /// the user's text into the requirement's field and adds it to the target; for example a
        /// resend "otp" field with user input "123456" reaches the target with that value.
        /// </summary>
        private void FillFields(IList<AuthenticationField> fields, IObjectWithRequiredFields fillFieldSource, IObjectWithRequiredFields fillTarget)
        {
            foreach (KeyValuePair<string, ServerAuthenticationField> pairAuthField in fillFieldSource
                .RequiredFieldsFromUser.AuthenticationFields)
            {
                string key = pairAuthField.Key;
                ServerAuthenticationField authenticationField = pairAuthField.Value;

                if (authenticationField.Type != AuthenticationFieldType.File && authenticationField.ResendField)
                {
                    AuthenticationField authenticationFieldClient = fields.FirstOrDefault((x) => x.Key == key);
                    if (authenticationFieldClient != null)
                    {
                        FillField(authenticationFieldClient, authenticationField);
                        fillTarget.RequiredFieldsFromUser.AuthenticationFields.Add(key, authenticationField);
                    }
                }
            }
        }

        /// <summary>
        /// Stamps the connection's database, the user name, the operation mode and client
        /// information on every outgoing request.
        /// </summary>
        private void FillRequest<T>(T request) where T : OptionallyAuthenticatedRequest
        {
            request.Database = _connection.DatabaseName;
            request.Username = _username;
            request.OperationMode = _operationMode;
            // The session id is set only once one is known; otherwise the request keeps its own
            // value.
            if (!String.IsNullOrEmpty(_sessionId))
            {
                request.SessionId = _sessionId;
            }

            request.ClientInformation = new ClientInformation()
            {
                ClientComputerName = _connection.CurrentConnection.ClientComputerName,
                ClientUser = _connection.CurrentConnection.ClientUser,
                ClientType = _connection.CurrentConnection.ClientType,
                ClientVersion = _connection.CurrentConnection.ClientVersion,
                ClientInstanceId = _connection.CurrentConnection.ClientInstanceId,
                ClientMacAdress = _connection.CurrentConnection.ClientMacAdress
            };
        }

        private T CreateAuthenticationRequest<T>() where T : OptionallyAuthenticatedRequest
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor, which the
            // generic constraint does not enforce.
            T newRequest = Activator.CreateInstance<T>();
            FillRequest(newRequest);

            return newRequest;
        }

        /// <summary>
        /// creates the auth request and fills the request with the client server logic
        /// </summary>
        /// <typeparam name="T">the type of req to fill. must implement required fields</typeparam>
        /// <param name="fields">the fields from the user</param>
        /// <param name="setter">is used if the requestion does something special</param>
        /// <returns></returns>
        private T CreateAuthenticationRequest<T>(IList<AuthenticationField> fields = null, SetterDictionary<T> setter = null)
            where T : OptionallyAuthenticatedRequest, IObjectWithRequiredFields
        {
            // Starts from a stamped request and then routes user fields into it.
            T newRequest = CreateAuthenticationRequest<T>();

            // All four must hold; without a setter the user fields are not applied at all.
            if (fields != null && fields.Count > 0 && setter != null && setter.Count > 0)
            {
                foreach (var field in fields)
                {
                    // A setter wins over a required field of the same key, and fields matching
                    // neither are dropped; for the stored-hash path only "password-hash" is
                    // handled.
                    if (setter.ContainsKey(field.Key))
                    {
                        setter[field.Key]?.Invoke(newRequest, field.Value);
                    }
                    else if (newRequest.RequiredFieldsFromUser.AuthenticationFields.ContainsKey(field.Key))
                    {
                        ServerAuthenticationField authenticationField = newRequest.RequiredFieldsFromUser.AuthenticationFields[field.Key];
                        FillField(field, authenticationField);
                    }
                }
            }
            return newRequest;
        }

        private void FillField(AuthenticationField clientField, ServerAuthenticationField serverField)
        {
            // Only the value is copied; type and flags stay as the server defined them.
            serverField.Value = clientField.Value;
        }
        #endregion

        #region private functions WITH return types

        /// <summary>
        /// check the auth result for any error types and throw an exception if necessary
        /// In the User Manager when a user is already logged on the exception stoped the normal login flow
        /// </summary>
        /// <param name="authResult"></param>
        private void CheckAuthResultForErrors(AuthenticationResult authResult)
        {
            // Only a login-failed result throws; its LoginLock data is serialised to JSON as the
            // inner exception's message.
            switch (authResult)
            {
                case AuthenticationResultLoginFailed resultLoginFailed:
                    throw new Exception("wrong login data", new Exception(JsonSerializer.SerializeObject(resultLoginFailed.LoginLock)));
              
            }
        }

        private AuthenticationRequirements CreateAuthenticationRequirement(AuthenticationResult req, List<FillableAuthentication> fillables = null)
        {
            // Only credential or configuration requirement lists can become a UI requirement.
            if (!(req is PossibleAuthCredentialRequirements) && !(req is PossibleAuthConfigurationRequirements))
                throw new Exception("not allowed for this type");

            // IsConfiguration tells the UI whether the user is logging in or setting up a factor;
            // the warning code becomes text.
            return new AuthenticationRequirements
            {
                IsConfiguration = req is PossibleAuthConfigurationRequirements,
                UserName = req.UserName,
                UserImage = req.UserImage,
                PossibleRequirements = fillables ?? new List<FillableAuthentication>(),
                WarningMessage = GetExceptionMessageByInt(req.WarningMessageCode)
            };
        }

        /// <summary>
        ///parse a server authentication req to a client authentication requirement model for ui
        /// </summary>
        private AuthenticationRequirements ParseAuthenticationResult(AuthenticationResult authResult)
        {
            // Turns each non-null server requirement into a fillable UI form whose AuthType holds
            // the requirement's class name.
            List<FillableAuthentication> FromAuthenticationRequirements(IEnumerable<AuthenticationRequirement> reqs)
            {
                return reqs.Where((req) => req != null).Select(
                    (credReq) =>
                    {
                        FillableAuthentication result = null;

                        // Order of checks: PKI configuration, PKI credential, password change,
                        // smart card, and anything else as a generic dynamic form.
                        PkiConfigurationRequirement pkiConfReq = credReq as PkiConfigurationRequirement;
                        if (pkiConfReq != null)
                        {
                            result = new FillablePkiConfiguration
                            {
                                AuthType = nameof(PkiConfigurationRequirement),
                                OnlyShowPkiValidCertificates = pkiConfReq.AllowOnlyValidCertificates

                            };
                        }
                        else
                        {
                            PkiCredentialRequirement pkiCredReq = credReq as PkiCredentialRequirement;
                            if (pkiCredReq != null)
                            {
                                result = new FillablePkiCredential
                                {
                                    AuthType = nameof(PkiCredentialRequirement),
                                    HashAlgorithm = pkiCredReq.HashAlgorithm
                                };
                            }
                            else
                            {
                                PasswordHashAuthConfigurationRequirement changePasswdReq = credReq as PasswordHashAuthConfigurationRequirement;
                                if (changePasswdReq != null)
                                {
                                    result = new FillableChangePasswordAuthentication
                                    {
                                        AuthType = credReq.GetType().Name,
                                        PolicySerialized = changePasswdReq.PasswordPolicy,
                                        QualityLevel1 = changePasswdReq.PasswordQualityLevel1Percentage, QualityLevel2 = changePasswdReq.PasswordQualityLevel2Percentage,
                                        CurrentUsername = _username
                                    };
                                }
                                else if (credReq is SmartCardCredentialRequirement ||
                                         credReq is SmartCardConfigurationRequirement)
                                {
                                    // Installed smart card providers, plus any extra provider the
                                    // requirement names.
                                    List<string> providers = SmartCardHelper.GetSmartCardProviders();

                                    if (credReq is SmartCardCredentialRequirement scReqCred &&
                                        !string.IsNullOrEmpty(scReqCred.AdditionalCryptoProvider))
                                        providers.Add(scReqCred.AdditionalCryptoProvider);

                                    if (credReq is SmartCardConfigurationRequirement scReqConf &&
                                        !string.IsNullOrEmpty(scReqConf.AdditionalCryptoProvider))
                                        providers.Add(scReqConf.AdditionalCryptoProvider);

                                    // Each certificate becomes a label (friendly name, else
                                    // subject) and a value "subject;thumbprint;provider"; for
                                    // example a certificate with no friendly name, subject "CN=A",
                                    // thumbprint "AB12" and provider "P" gives label "CN=A" and
                                    // value "CN=A;AB12;P".
                                    List<string[]> certificateStringLabelEnhanced = new List<string[]>();

                                    try
                                    {
                                        // foreach used because 'Aggregate' would be less obvius
                                        foreach (string provider in providers)
                                        {
                                            foreach (X509Certificate2 cert in SmartCardHelper.BaseSmartCardCryptoProvider.GetCertificates(provider))
                                            {
                                                certificateStringLabelEnhanced.Add(new[]
                                                {
                                                    (string.IsNullOrEmpty(cert.FriendlyName)
                                                        ? cert.SubjectName.Name
                                                        : cert.FriendlyName) ?? "",
                                                    $"{cert.SubjectName.Name};{cert.Thumbprint};{provider}"
                                                });
                                            }
                                        }
                                    }
                                    // 2146893808 'No credentials are available in the security package' win32 error code
                                    // for smart card reader not found
                                    catch (Exception e)
                                    {
                                        // Only a Win32Exception with this native code becomes
                                        // PkiSMartCardNoCredentialFoundInSecurityPackage; any
                                        // other exception is swallowed and the certificates
                                        // gathered before it are still offered.
                                        if (e is Win32Exception w && w.NativeErrorCode == -2146893808)
                                        {
                                            throw new JalrotorException("", JalrotorExceptionCode.PkiSMartCardNoCredentialFoundInSecurityPackage);
                                        }
                                    }

                                    // Certificate labels become field keys and their values are
                                    // what the UI offers for selection; GetNextRequirement
                                    // auto-selects when there is only one.
                                    result = new FillableSmartCardCredential
                                    {
                                        AuthType = credReq.GetType().Name,
                                        Fields = certificateStringLabelEnhanced.Select((x) => new AuthenticationField
                                        {
                                            Key = x[0],
                                            Value = x[1]
                                        }).ToList()
                                    };
                                }
                                else
                                {
                                    // Only fields marked as user input are shown, each with the
                                    // server's preset value as its starting value.
                                    result = new DynamicFillableAuthentication
                                    {
                                        AuthType = credReq.GetType().Name,
                                        Fields = credReq.RequiredFieldsFromUser.AuthenticationFields.Where(
                                                (dicAf) => dicAf.Value.IsUserInput)
                                            .Select((dicAf) => new AuthenticationField
                                            {
                                                Key = dicAf.Key,
                                                FieldType = dicAf.Value.Type,
                                                Value = dicAf.Value.Value
                                            }).ToList(),
                                    };
                                }
                            }
                        }

                        return result;
                    }).ToList();
            }

            if (authResult == null) return null;
            
            // Failed logins are rejected here too, in case such a result is passed in.
            CheckAuthResultForErrors(authResult);

            if (!String.IsNullOrWhiteSpace(authResult.SessionId))
            {
                _sessionId = authResult.SessionId;
            }

            // A user-key challenge is answered at once, and parsing continues from the step that
            // answer produced, so callers never see the challenge.
            if (authResult is AuthenticationUserKeySignatureRequirement userKeySignatureRequirement)
            {
                SendUserKeySignatureChallenge(userKeySignatureRequirement);
                return ParseAuthenticationResult(GetLastAuthenticationStepWhichIsNotLoginFailed());

            }
           
            if (authResult is PossibleAuthCredentialRequirements credReq)
            {
                // A credential list with no entries is treated as an error rather than as a
                // finished login.
                if (credReq.PossibleAuthenticationCredentialRequirements.Count == 0)
                {
                    throw new JalrotorException("no credentials required.");
                }

                return CreateAuthenticationRequirement(credReq,
                    FromAuthenticationRequirements(credReq
                        .PossibleAuthenticationCredentialRequirements));
            }

            if (authResult is PossibleAuthConfigurationRequirements confReq)
            {
                // Same rule for configuration lists: an empty list throws.
                if (confReq.PossibleAuthenticationConfigurationRequirements.Count == 0)
                {
                    throw new JalrotorException("no configuration required.");
                }

                return CreateAuthenticationRequirement(confReq,
                    FromAuthenticationRequirements(confReq
                        .PossibleAuthenticationConfigurationRequirements));
            }

            // Completed results and any other types need no input and give null, which
            // GetNextRequirement passes back as the end of the flow.
            return null;
        }

        #endregion

        /// <summary>
        /// The compiler fills in the calling property's name, so UserInfo and IsAuthenticated raise
        /// their own names.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A setter receives the request being built and the raw text of the user field with its
        /// key.
        /// </summary>
        private delegate void SetterFunctionDefinition<in T>(T cred, string input);

        /// <summary>
        /// Maps a field key to the setter that applies that field to the request.
        /// </summary>
        private class SetterDictionary<T> : Dictionary<string, SetterFunctionDefinition<T>> { }

        /// <summary>
        /// This method hashes the password with the passwordsalt. This hash is used as the userhash and
        /// as key for encryption of the userkey.
        ///
        /// This is called as a SetterFunctionDefinition.
        /// </summary>
        /// <param name="password">The password as byte-array sent from the user input</param>
        /// <param name="passwordSalt">The salt for the password hash</param>
        /// <returns>hash of password</returns>
        private byte[] HashPasswordForE2EUser(byte[] password, byte[] passwordSalt)
        {
            // Kept so completion can encrypt it into the login data; setting up the hash here
            // makes the key helper's user hash the same value that is sent to the server.
            _password = password;

            // initialize hash and encryption key for the password
            _keyHelper.InitializeUserHashForE2EUser(password, passwordSalt);

            return _keyHelper.GetUserHash();
        }
    }
}
