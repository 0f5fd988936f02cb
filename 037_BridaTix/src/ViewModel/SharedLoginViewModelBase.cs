/*
 * Runs a multi-step login wizard for a WPF view. The host first calls InitializeBaseLoginViewModel
 * to supply the authentication flow and the UI-thread, error and completion callbacks. After that,
 * ExecuteAuthenticationStepCommand starts StartLoginProcess. That loop fetches each next
 * requirement on a worker thread, lets the user choose when several are offered, then awaits a
 * TaskCompletionSource that commands or ResetLoginProcess complete, and finally sends the filled
 * requirement. A lock expiry parsed from login errors is stored in LockedUntilUtc, which drives a
 * one-second timer that updates the countdown text and clears the lock once it has passed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DevExpress.Mvvm;
using JalrotorClipboardLib;
using JalrotorExceptionLib;
using AlleRo;
using MtoSerializationLib;
using PsrAuthenticationObjectLib.Authentication.AdditionalObjects;
using PsrAuthenticationObjectLib.Authentication.Enums;
using PsrAuthenticationObjectLib.Authentication.Request;
using PsrCertificateLib;
using PrisaRio;
using AlleLio.Language;
using PsrServiceClientLayer.Authentication;
using PsrServiceClientLayer.Authentication.Automatic;
using PsrServiceClientLayer.Authentication.BindingObjects;
using PsrServiceClientLayer.Authentication.Interfaces;
using PsrServiceClientLayer.Authentication.Models;
using PsrServiceHelperLib;
using BridaTix.Annotations;
using BridaTix.Helpers;

namespace BridaTix.ViewModel
{
    /// <summary>
    /// Holds all login state the view binds to. InitializeBaseLoginViewModel must run before a
    /// login starts, because StartLoginProcess throws while _authFlow is null.
    /// </summary>
    public class SharedLoginViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Null until InitializeBaseLoginViewModel runs. Every login step, the auto-login lookups
        /// and the restarts go through it.
        /// </summary>
        private IAuthenticationFlow _authFlow;
        /// <summary>
        /// Marshals a delegate onto the UI thread. The lock timer fires on a thread-pool thread, so
        /// lock, image and secret updates are routed through this callback.
        /// </summary>
        private Action<Action> _runOnUiThread;
        private Action<Exception> _showException;
        private string _clientType;
        /// <summary>
        /// Forwarded unchanged to _authFlow.SetConnection. InitializeBaseLoginViewModel does not
        /// check it, so it may be null.
        /// </summary>
        private Func<byte[], bool> _connectionNotSecure;
        private Action<AuthenticatedLoginData> _loginFinished;
        /// <summary>
        /// Constructor flag. When false, StartLoginProcess always hides the profile image, even
        /// when the server sends one.
        /// </summary>
        private bool _showUserImage;
        /// <summary>
        /// Ticks once per second while a lock is set. Only the LockedUntilUtc setter starts or
        /// stops it.
        /// </summary>
        private readonly Timer _loginLockTimer;
        private string _clientVersion;
        /// <summary>
        /// The requirement the running loop is working on. It can differ from
        /// CurrentAuthenticationObject: a smart card credential with exactly one field is kept here
        /// but not shown.
        /// </summary>
        private FillableAuthentication _currentAuthenticationStep;
        /// <summary>
        /// Non-null only while the loop waits for the user to pick a requirement. Completing it
        /// with null restarts the flow and ends the loop.
        /// </summary>
        private TaskCompletionSource<FillableAuthentication> _selectedRequirementCallback;
        /// <summary>
        /// Non-null only while the loop waits for the user to submit the shown requirement. True
        /// sends it to the server and false restarts the flow. ExecuteAuthenticationStep also
        /// treats null as meaning no login is running.
        /// </summary>
        private TaskCompletionSource<bool> _requirementFilledCallback;
        /// <summary>
        /// Optional and forwarded to SetConnection on each login start.
        /// </summary>
        private string _sessionId;
        private AuthenticatorOperationMode _operationMode;

        /// <summary>
        /// Read by RestartLoginProcess. When a stored auto-login matches the current host, database
        /// and user, the restart stops after the reset unless this is true.
        /// </summary>
        public bool ProceedIfAutologin = false;
        /// <summary>
        /// Read by RestartLoginProcess. Unless this is true, a restart only resets the wizard and
        /// does not start a new login.
        /// </summary>
        public bool ProceedIfLogout = false;

        private bool _userNameEnabled;

        private string _hostIp;

        private string _dbname;

        private string _userName;

        private bool _resolveDatabaseHostName;

        private string _googleAuthSecret;

        private bool _showCancelButton;

        private string _chooseSecondFactorMessage;
        /// <summary>
        /// The choices offered when the server returns more than one requirement. Its count drives
        /// ShowAuthenticationSelection, and its change event refreshes the dependent properties.
        /// </summary>
        private AddRangeObservableCollection<FillableAuthentication> _possibleAuthenticators;

        /// <summary>
        /// Lock expiry in UTC, where null means not locked. It is assigned only inside the
        /// LockedUntilUtc setter, which keeps the timer and the button state in step with it.
        /// </summary>
        private DateTime? _lockedUntilUtc = null;

        /// <summary>
        /// The timer tick writes this directly so NextStepButtonText can return it. The change
        /// notification for LockedText is raised separately on the UI thread.
        /// </summary>
        private string _lockedText;

        /// <summary>
        /// The user name the server reports with each requirement set.
        /// </summary>
        private string _foundUser;
        private bool _isAuthenticating;
        private bool _focusUserName;
        /// <summary>
        /// The step the view shows. Null means the user-name entry page, which
        /// ShowUsernameAuthentication exposes.
        /// </summary>
        private FillableAuthentication _currentAuthenticationObject;
        /// <summary>
        /// Invoked after CancelLoginProcess has reset the wizard.
        /// </summary>
        public Action LoginCanceled;
        private string _warningMessage;
        private ImageSource _userProfileImageSource;
        private bool _showUserProfileImage;

        private DelegateCommand _executeAuthenticationStepCommand;
        private DelegateCommand _restartLoginProcessCommand;
        private DelegateCommand _cancelLoginProcessCommand;
        private DelegateCommand _fillCurrentUserCommand;
        private DelegateCommand<FillableAuthentication> _selecteFillableAuthenticatorCommand;
        private DelegateCommand _fillAdministratorCommand;
        private DelegateCommand<string> _openUrlInBrowserCommand;
        private DelegateCommand<FillablePkiConfiguration> _selectCertificateForAuthFieldCommand;
        private DelegateCommand<FillablePkiConfiguration> _showAuthFieldCertificateCommand;
        private DelegateCommand<string> _selectProviderCommand;
        private DelegateCommand _copySecretCommand;

        /// <summary>
        /// Scale passed to every message box. It stays 1 until SetScale is called.
        /// </summary>
        private double _uiScale = 1;
        /// <summary>
        /// Passed to SetConnection each time a login starts, so a replacement only affects later
        /// logins.
        /// </summary>
        private ClientSideCertificateValidation _clientSideCertificateValidation=new ClientSideCertificateValidation();
        private bool _showWelcomeTitle = true;
        /// <summary>
        /// Host switch only. The ShowNextStepButton getter additionally hides the button during a
        /// choice or a smart card step.
        /// </summary>
        private bool _showNextStepButton = true;
        private bool _showNotUserLinkButtonButton = true;

        #region Initialization

        /// <summary>
        /// Creates the choice collection and hooks its change event, so ShowAuthenticationSelection
        /// never reads a null collection. The lock timer is created stopped, with a one-second
        /// interval that repeats until stopped.
        /// </summary>
        public SharedLoginViewModelBase(bool showUserImage = true, bool userNameEnabled = true)
        {
            PossibleAuthenticators = new AddRangeObservableCollection<FillableAuthentication>();
            // Every Add, Clear or SetRange re-raises the computed visibility and caption
            // properties.
            PossibleAuthenticators.CollectionChanged += PossibleAuthenticatorsChanged;

            _loginLockTimer = new Timer(1000)
            {
                AutoReset = true,
                Enabled = false,
            };

            _loginLockTimer.Elapsed += LoginLockTimerOnElapsed;

            _showUserImage = showUserImage;

            UserNameEnabled = userNameEnabled;
        }

        /// <summary>
        /// Must run before a login starts. It throws ArgumentNullException for a null flow, client
        /// type, completion, UI-thread or exception callback. The version, session id and
        /// connection check may be null. Calling it again replaces every stored value.
        /// </summary>
        public void InitializeBaseLoginViewModel(
            [NotNull] IAuthenticationFlow authFlow,
            [NotNull] string clientType,
            [NotNull] Action<AuthenticatedLoginData> loginFinished,
            Action<Action> runOnUiThread,
            Action<Exception> showException,
            Func<byte[], bool> connectionNotSecure,
            string clientVersion,
            string sessionId = null,
            AuthenticatorOperationMode operationMode = AuthenticatorOperationMode.StandardLogin)
        {
            _authFlow = authFlow ?? throw new ArgumentNullException(nameof(authFlow));
            _clientType = clientType ?? throw new ArgumentNullException(nameof(clientType));
            _loginFinished = loginFinished ?? throw new ArgumentNullException(nameof(loginFinished));
            _runOnUiThread = runOnUiThread ?? throw new ArgumentNullException(nameof(runOnUiThread));
            _showException = showException ?? throw new ArgumentNullException(nameof(showException));
            _clientVersion = clientVersion;
            _sessionId = sessionId;
            _operationMode = operationMode;
            _connectionNotSecure = connectionNotSecure;
        }

        /// <summary>
        /// Calls _authFlow directly, so it requires InitializeBaseLoginViewModel to have run first.
        /// </summary>
        public AutoLogonData GetAutoLogin()
        {
            return _authFlow.GetAutoLogin();
        }

        /// <summary>
        /// Returns the stored auto-login only when host, database and user name all equal the
        /// current properties. The comparison is ordinal and case-sensitive, so a stored user
        /// "user1" does not match "User1" and the method returns null.
        /// </summary>
        public AutoLogonData GetMatchingAutoLogin()
        {
            var autoLogin = _authFlow.GetAutoLogin();

            if (autoLogin == null)
                return null;

            var equal = this.HostIp == autoLogin.HostIp && this.Dbname == autoLogin.DatabaseName &&
                        this.UserName == autoLogin.UserName;

            if (!equal)
                return null;

            return autoLogin;
        }

        /// <summary>
        /// Affects only message boxes shown after the call.
        /// </summary>
        public void SetScale(double scaleValue)
        {
            _uiScale = scaleValue;
        }

        #region Authentication Steps

        /// <summary>
        /// Keeps the selection list, provider hint, next-step button and its caption in step with
        /// the choice list.
        /// </summary>
        private void PossibleAuthenticatorsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged(nameof(ShowAuthenticationSelection));
            RaisePropertyChanged(nameof(ShowSmartCardProviderSelectionInformation));
            RaisePropertyChanged(nameof(ShowNextStepButton));
            RaisePropertyChanged(nameof(NextStepButtonText));
        }

        #endregion

        #region Login Lock

        /// <summary>
        /// Runs once per second on a thread-pool thread. HandleLoginError also calls it directly
        /// with null arguments so the text appears immediately. An expired lock is cleared;
        /// otherwise the countdown text is rebuilt and announced on the UI thread.
        /// </summary>
        private void LoginLockTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            var utcNow = DateTime.UtcNow;

            // Clearing goes through ResetLoginLocked, whose null assignment to LockedUntilUtc also
            // stops this timer.
            if (LockedUntilUtc != null && LockedUntilUtc < utcNow)
            {
                _runOnUiThread?.Invoke(ResetLoginLocked);
                return;
            }

            if (LockedUntilUtc == null)
                return;

            var remainingTime = LockedUntilUtc - utcNow;
            // In the last minute the text counts seconds; otherwise it shows the local expiry
            // time. Only the Seconds component is used, so 45.3 s remaining shows 45, and 0.4 s
            // shows 1 rather than 0.
            var lockedText = remainingTime <= TimeSpan.FromMinutes(1)
                ? string.Format(LoginViewResource.UserLockedForSeconds,
                    remainingTime.Value.Seconds > 0 ? remainingTime.Value.Seconds : 1)
                : string.Format(LoginViewResource.UserLockedUntil, LockedUntilUtc.Value.ToLocalTime());

            // Stored without a notification; the UI-thread block below raises LockedText for it.
            _lockedText = lockedText;

            _runOnUiThread?.Invoke(() =>
            {
                // While locked, a smart card step with more than one field is dropped and the
                // choice list emptied, which returns the view to the user-name page.
                if (_currentAuthenticationStep is FillableSmartCardCredential currentCredential && currentCredential.Fields != null &&
                    currentCredential.Fields.Count > 1)
                {
                    CurrentAuthenticationObject = null;
                    _currentAuthenticationStep = null;

                    PossibleAuthenticators?.Clear();
                }

                RaisePropertiesChanged(nameof(LockedText), nameof(ShowAuthenticationSelection),
                    nameof(ShowSmartCardProviderSelectionInformation), nameof(ShowNextStepButton), nameof(NextStepButtonText),
                    nameof(PossibleAuthenticators));
            });
        }

        #endregion

        #region Login Process

        /// <summary>
        /// Bound to the next-step button. With no pending submit wait it starts a new login.
        /// Otherwise it completes the wait with true so the loop sends the filled requirement,
        /// unless IsLocked is still true.
        /// </summary>
        private void ExecuteAuthenticationStep()
        {
            if (_requirementFilledCallback == null)
            {
                StartLoginProcess();
                return;
            }

            if (IsLocked)
                return;

            _requirementFilledCallback.SetResult(true);
        }

        /// <summary>
        /// Validates the input, then loops until the flow reports authenticated. Each pass fetches
        /// a requirement, lets the user choose among several, shows it, waits for the user to
        /// submit, then authenticates on a worker thread. Every break leaves the loop, and only an
        /// authenticated flow invokes _loginFinished.
        /// </summary>
        private async Task StartLoginProcess()
        {
            // Thrown before the try block, so unlike later errors it is not passed to
            // _showException.
            if (_authFlow == null)
                throw new ArgumentNullException("Function InitializeBaseLoginViewModel was not called");

            // An empty or whitespace user name stops here with a modal message, and nothing is
            // sent.
            if (string.IsNullOrWhiteSpace(UserName))
            {
                JalrotorMessageBoxHelper.ShowDialog(LoginViewResource.UserNameEmpty, JalrotorMessageBoxViewResource.Error, MessageBoxButton.OK,
                    MessageBoxImage.Hand, _uiScale);
                return;
            }

            if (string.IsNullOrWhiteSpace(HostIp) ||
                string.IsNullOrWhiteSpace(Dbname))

            {
                JalrotorMessageBoxHelper.ShowDialog(LoginViewResource.HostOrDatabaseNotSet, JalrotorMessageBoxViewResource.Error, MessageBoxButton.OK,
                    MessageBoxImage.Hand, _uiScale);
                return;
            }

            // A lock still in force shows its local expiry. An expired LockedUntilUtc fails
            // IsLocked, so the login proceeds.
            if (IsLocked && LockedUntilUtc != null)
            {
                var lockedExpirationDate = LockedUntilUtc.Value.ToLocalTime().ToString();
                    
                JalrotorMessageBoxHelper.ShowDialog(string.Format(LoginViewResource.LoginLockedMessage, lockedExpirationDate),
                    JalrotorMessageBoxViewResource.Error, MessageBoxButton.OK,
                    MessageBoxImage.Hand, _uiScale);
                return;
            }

            // Clears the previous run's step so ShowSmartCardProviderSelectionInformation starts
            // out false.
            _currentAuthenticationStep = null;

            IsAuthenticating = true;
            try
            {
                // Runs on a worker thread. ResolveDatabaseHostName and the certificate validation
                // object are read at this moment.
                await Task.Run(() => { _authFlow.SetConnection(HostIp, Dbname, UserName, _clientType, _clientSideCertificateValidation, _connectionNotSecure, _sessionId, _operationMode, ResolveDatabaseHostName); });

                while (!_authFlow.IsAuthenticated)
                {
                    // Set again on every pass because the previous pass cleared it while waiting
                    // for the user.
                    IsAuthenticating = true;

                    //Get next login requirement
                    AuthenticationRequirements requirements;
                    try
                    {
                        // A failing request clears the busy state, lets HandleLoginError set a
                        // lock or show the error, and ends the loop.
                        requirements = await Task.Run(() => _authFlow.GetNextRequirement());
                    }
                    catch (Exception exc)
                    {
                        IsAuthenticating = false;
                        HandleLoginError(exc);
                        break;
                    }

                    // A null requirement set ends the loop. If the flow is not authenticated at
                    // that point, _loginFinished is not called.
                    if (requirements == null)
                        break;

                    FoundUser = requirements.UserName;
                    WarningMessage = requirements.WarningMessage;

                    // Several requirements fill the choice list. The first one becomes the shown
                    // object only if nothing is shown yet. The loop then waits until
                    // SelectAuthenticator or ResetLoginProcess completes the selection.
                    if (requirements.PossibleRequirements.Count > 1)
                    {
                        IsAuthenticating = false;

                        PossibleAuthenticators.SetRange(requirements.PossibleRequirements);

                        if (CurrentAuthenticationObject == null)
                            CurrentAuthenticationObject = requirements.PossibleRequirements[0];

                        _currentAuthenticationStep = await WaitForUserSelectsAuthentication();

                        // A null choice comes from ResetLoginProcess; the flow is restarted and
                        // the loop ends.
                        if (_currentAuthenticationStep == null)
                        {
                            _authFlow.RestartAuthentication();
                            break;
                        }

                        // The warning belonged to the choice page, and clearing the list hides the
                        // selection again.
                        WarningMessage = null;

                        PossibleAuthenticators.Clear();
                    }
                    else
                    {
                        // With zero requirements FirstOrDefault returns null, which restarts the
                        // flow and ends the loop.
                        _currentAuthenticationStep = requirements.PossibleRequirements.FirstOrDefault();
                        if (_currentAuthenticationStep == null)
                        {
                            _authFlow.RestartAuthentication();
                            break;
                        }
                    }

                    // For this configuration requirement, the first field's value holds a URL. The
                    // greedy regex captures everything between the two percent-encoded markers for
                    // CopySecretCommand. When nothing matches, Groups[1].Value is an empty string.
                    if (_currentAuthenticationStep is DynamicFillableAuthentication dynamicFillableAuthentication &&
                        _currentAuthenticationStep.AuthType == @"GoogleAuthConfigurationRequirement")
                    {
                        var url = dynamicFillableAuthentication.Fields[0].Value;
                        var googleRegexPattern = new Regex(@"secret%3D(.*)%26issuer");
                        GoogleAuthSecret = googleRegexPattern.Match(url).Groups[1].Value;
                    }

                    // The image is shown only when the server sent non-empty bytes, the
                    // constructor allowed images, and the step is the password-hash requirement.
                    // Every other case, including a decoding exception caught below, hides it.
                    byte[] userImage = requirements.UserImage;
                    try
                    {
                        if (userImage is { Length: > 0 } && _showUserImage )
                        {
                            if (_currentAuthenticationStep is DynamicFillableAuthentication dynamicFillableAuthenticationForUserImage &&
                                dynamicFillableAuthenticationForUserImage.AuthType == @"PasswordHashCredentialRequirement")
                            {
                                using var memoryStream = new MemoryStream(userImage);
                                // The bytes are decoded into a Bitmap, and its HBITMAP is
                                // converted to a WPF BitmapSource. Freeze lets that BitmapSource
                                // be used from the UI thread, where the setter assigns it.
                                var bitmap = new Bitmap(memoryStream);

                                var hBitmap = bitmap.GetHbitmap();

                                var sizeOptions = BitmapSizeOptions.FromEmptyOptions();
                                var imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, sizeOptions);
                                imageSource.Freeze();

                                UserProfileImageSource = imageSource;
                                ShowUserProfileImage = true;
                            }
                            else
                            {
                                UserProfileImageSource = null;
                                ShowUserProfileImage = false;
                            }    
                        }
                        else
                        {
                            UserProfileImageSource = null;
                            ShowUserProfileImage = false;
                        }
                    }
                    catch
                    {
                        UserProfileImageSource = null;
                        ShowUserProfileImage = false;
                    }

                    // A smart card credential with exactly one field is not shown, so the
                    // previously shown object stays. With zero fields it throws
                    // SmartCardLoginFailed, which the outer catch handles by resetting the wizard
                    // and showing the error.
                    if (_currentAuthenticationStep is FillableSmartCardCredential fillableSmartCardCredential)
                    {
                        if (fillableSmartCardCredential.Fields.Count != 1 )
                        {
                            CurrentAuthenticationObject = _currentAuthenticationStep;
                            if (!fillableSmartCardCredential.Fields.Any())
                                throw new JalrotorException("", JalrotorExceptionCode.SmartCardLoginFailed);
                        }    
                    }
                    else
                    {
                        CurrentAuthenticationObject = _currentAuthenticationStep;
                    }

                    // These computed properties depend on _currentAuthenticationStep, which has no
                    // notifying setter, so they are raised here.
                    RaisePropertiesChanged(nameof(ShowAuthenticationSelection), nameof(ShowSmartCardProviderSelectionInformation),
                        nameof(ShowNextStepButton), nameof(NextStepButtonText));

                    SetFocusToFirstField();

                    IsAuthenticating = false;

                    //Wait for filled requirement
                    if (!await WaitForUserFilledRequirement())
                    {
                        _authFlow.RestartAuthentication();
                        break;
                    }

                    IsAuthenticating = true;

                    // Clears any lock left from an earlier attempt before sending. If this attempt
                    // fails with a new lock, HandleLoginError sets it again.
                    ResetLoginLocked();

                    //Send authentication data to the server
                    try
                    {
                        // On failure, HandleLoginError reports the error and the loop asks for the
                        // next requirement again. For a smart card step the loop ends instead.
                        await Task.Run(() => { _authFlow.Authenticate(_currentAuthenticationStep); });
                    }
                    catch (Exception exc)
                    {
                        IsAuthenticating = false;

                        var preventRestartAuthentication = _currentAuthenticationStep is FillableSmartCardCredential;
                        HandleLoginError(exc);

                        if (preventRestartAuthentication)
                            break;
                    }
                }

                // Completion is reported only when the flow is authenticated. The shared smart
                // card monitor, if one exists, is told the login finished; ResetLoginProcess sets
                // that flag back to false.
                if (_authFlow.IsAuthenticated)
                {
                    _loginFinished?.Invoke(_authFlow.AuthenticatedLoginData);
                    
                    if( AuthenticationFlow.SmartCardMonitorInstance != null )
                        AuthenticationFlow.SmartCardMonitorInstance.LoginFinished = true;
                }
            }
            catch (JalrotorException jalrotorExc) when (jalrotorExc.ExceptionCode == JalrotorExceptionCode.SmartCardLoginFailed)
            {
                // SmartCardLoginFailed, including the throw above, resets the wizard and blanks
                // the entered values before the error is shown.
                PsrTrace.ReportMessage(Dbname, "error on login", jalrotorExc, PsrTraceCategories.Data);
                ResetLoginProcess();
                ClearAuthInformation();
                _showException?.Invoke(jalrotorExc);
            }
            catch (Exception exc)
            {
                // Any other error escaping the loop is traced under the database name and shown,
                // and the wizard state is left as it is.
                PsrTrace.ReportMessage(Dbname, "general error on login", exc, PsrTraceCategories.Data);
                _showException?.Invoke(exc);
            }
            finally
            {
                // Always clears the busy flag, which re-enables the next-step button unless a lock
                // is set.
                IsAuthenticating = false;
            }
        }

        /// <summary>
        /// Creates a fresh wait for each selection. The finally block nulls the field afterwards,
        /// so SelectAuthenticator does nothing when no selection is pending.
        /// </summary>
        private async Task<FillableAuthentication> WaitForUserSelectsAuthentication()
        {
            _selectedRequirementCallback = new TaskCompletionSource<FillableAuthentication>();
            try
            {
                return await _selectedRequirementCallback.Task;
            }
            finally
            {
                _selectedRequirementCallback = null;
            }
        }

        /// <summary>
        /// Same pattern for the submit wait. Because the field is null outside the wait,
        /// ExecuteAuthenticationStep can tell a running login from an idle one.
        /// </summary>
        private async Task<bool> WaitForUserFilledRequirement()
        {
            _requirementFilledCallback = new TaskCompletionSource<bool>();
            try
            {
                return await _requirementFilledCallback.Task;
            }
            finally
            {
                _requirementFilledCallback = null;
            }
        }

        /// <summary>
        /// Picks one of three outcomes. An inner message that deserializes to a LoginLock sets the
        /// lock and shows nothing else. A LoginException wrapping EndpointNotFoundException shows a
        /// server-unavailable message. Anything else is shown unchanged, after a reset for a
        /// firewall block or a cryptographic error.
        /// </summary>
        private void HandleLoginError(Exception exc)
        {
            var loginLock = default(LoginLock);

            // The lock arrives as JSON text in the inner exception message. A message that fails
            // to parse is only logged and then handled as an ordinary error.
            if (!string.IsNullOrWhiteSpace(exc?.InnerException?.Message))
            {
                try
                {
                    loginLock = JsonSerializer.DeserializeObject<LoginLock>(exc.InnerException.Message);
                }
                catch (Exception ex)
                {
                    DebugHelper.AddDebugEntry(ex, "InnerException could not be deserialized. It seems that it is no login lock.");
                }
            }

            if (loginLock != null)
            {
                // Setting LockedUntilUtc starts the timer, and calling the tick handler at once
                // fills in the countdown text without waiting a second.
                _runOnUiThread?.Invoke(() =>
                {
                    LockedUntilUtc = loginLock.LockedUntilUtc;
                    LoginLockTimerOnElapsed(null, null);
                });

                return;
            }

            if (exc is LoginException)
            {
                var innerEx = exc.InnerException as System.ServiceModel.EndpointNotFoundException;
                if (innerEx != null)
                {
                    _runOnUiThread?.Invoke(
                        () => { _showException?.Invoke(new JalrotorExtendedException(LoginViewResource.ServerUnavailable, innerEx)); });
                    return;
                }
            }

            // For these two error types the wizard returns to the user-name page and the entered
            // values are blanked before the error is shown.
            if (exc is JalrotorExceptionConnectionBlockedByDatabaseFirewall || exc is CryptographicException)
            {
                ResetLoginProcess();
                ClearAuthInformation();
            }


            _runOnUiThread?.Invoke(() => { _showException?.Invoke(exc); });
        }

        /// <summary>
        /// Clearing LockedUntilUtc stops the timer, refocuses the form and refreshes the button.
        /// The whole block goes through the UI thread because the timer tick calls this method.
        /// </summary>
        private void ResetLoginLocked()
        {
            _runOnUiThread?.Invoke(() =>
            {
                LockedText = null;
                LockedUntilUtc = null;
                SetFocusToFirstField();
            });
        }

        /// <summary>
        /// Has no effect while the timer is already running, so a new lock keeps the existing
        /// one-second cadence.
        /// </summary>
        private void StartLoginLockTimer()
        {
            if (_loginLockTimer.Enabled)
                return;

            _loginLockTimer.Start();
        }

        /// <summary>
        /// Has no effect on a stopped timer, so clearing an absent lock is harmless.
        /// </summary>
        private void StopLoginLockTimer()
        {
            if (!_loginLockTimer.Enabled)
                return;

            _loginLockTimer.Stop();
        }

        /// <summary>
        /// Returns the wizard to the user-name page. A pending selection is completed with null and
        /// a pending submit with false, so a running loop restarts the flow and exits. The shown
        /// step, the choice list and the lock are then cleared.
        /// </summary>
        public void ResetLoginProcess()
        {
            if( AuthenticationFlow.SmartCardMonitorInstance != null)
                AuthenticationFlow.SmartCardMonitorInstance.LoginFinished = false;

            _runOnUiThread?.Invoke(() =>
            {
                try
                {
                    _selectedRequirementCallback?.SetResult(null);
                }
                catch
                {
                    /* Never mind if Task was completed. */
                }

                try
                {
                    _requirementFilledCallback?.SetResult(false);
                }
                catch
                {
                    /* Never mind if Task was completed. */
                }

                CurrentAuthenticationObject = null;
                _currentAuthenticationStep = null;

                PossibleAuthenticators?.Clear();

                ResetLoginLocked();

                RaisePropertiesChanged(nameof(ShowAuthenticationSelection), nameof(ShowSmartCardProviderSelectionInformation),
                    nameof(ShowNextStepButton), nameof(NextStepButtonText));
            });
        }

        /// <summary>
        /// Always resets first. A new login starts only when ProceedIfLogout is true and either no
        /// matching auto-login exists or ProceedIfAutologin is true. For example, a matching
        /// auto-login with ProceedIfAutologin false stops right after the reset.
        /// </summary>
        public void RestartLoginProcess()
        {
            ResetLoginProcess();

            // check if autologin can be performed
            if (GetMatchingAutoLogin() != null && !ProceedIfAutologin)
                return;

            // skip invocation of start login procress if configured
            if (!ProceedIfLogout)
                return;

            StartLoginProcess();
        }

        #endregion

        #region Connection Parameters Management

        /// <summary>
        /// Setting a flag to false and then true forces a change notification even when it was
        /// already true, so the view moves focus again. A dynamic step focuses its first empty
        /// non-checkbox field, otherwise its last non-checkbox field. With no step shown, the user
        /// name gets focus.
        /// </summary>
        public void SetFocusToFirstField()
        {
            if (CurrentAuthenticationObject is DynamicFillableAuthentication fillable)
            {
                var field = fillable.Fields.FirstOrDefault(f => f.FieldType != AuthenticationFieldType.CheckBox && string.IsNullOrEmpty(f.Value));
                if (field == null)
                    field = fillable.Fields.LastOrDefault(f => f.FieldType != AuthenticationFieldType.CheckBox);

                if (field != null)
                {
                    field.SetUiFocus = false;
                    field.SetUiFocus = true;
                }
            }
            else if (CurrentAuthenticationObject == null)
            {
                FocusUserName = false;
                FocusUserName = true;
            }
        }

        #endregion

        #region Wizard

        /// <summary>
        /// Resets before notifying, so LoginCanceled handlers see the wizard already on the
        /// user-name page.
        /// </summary>
        private void CancelLoginProcess()
        {
            ResetLoginProcess();
            LoginCanceled?.Invoke();
        }

        /// <summary>
        /// Completes the selection wait with the clicked requirement. With no pending wait the
        /// null-conditional makes the click do nothing.
        /// </summary>
        private void SelectAuthenticator(FillableAuthentication selectedAuth)
        {
            _selectedRequirementCallback?.SetResult(selectedAuth);
        }

        /// <summary>
        /// Applies only to a smart card step. It stores the chosen provider and submits
        /// immediately, which is why the next-step button is hidden for such steps.
        /// </summary>
        private void SelectProvider(string selectedProvider)
        {
            if (_currentAuthenticationStep is FillableSmartCardCredential card)
            {
                card.SelectedProvider = selectedProvider;
                _requirementFilledCallback?.SetResult(true);
            }
        }

        /// <summary>
        /// Blanks every non-checkbox value of a dynamic step and drops a PKI step's certificate.
        /// Checkbox states stay as they were.
        /// </summary>
        private void ClearAuthInformation()
        {
            if (CurrentAuthenticationObject is DynamicFillableAuthentication dynAuthentication)
            {
                foreach (var field in dynAuthentication.Fields.Where(f => f.FieldType != AuthenticationFieldType.CheckBox))
                {
                    field.Value = "";
                }
            }

            if (CurrentAuthenticationObject is FillablePkiConfiguration fillablePkiConfiguration)
            {
                fillablePkiConfiguration.Certificate = null;
            }
        }

        #endregion

        #region QuickFunctions

        private void FillCurrentUser()
        {
            var username = Environment.UserName;
            var userDomaineName = Environment.UserDomainName;

            if (!string.IsNullOrWhiteSpace(userDomaineName))
                username = userDomaineName + @"\" + username;

            UserName = username;
        }

        private void FillAdministratorUser()
        {
            UserName = "Administrator";
        }

        private void OpenUrlInBrowser(string url)
        {
            WebBrowserHelperBase.OpenUrlInWebBrowser(url);
        }

        /// <summary>
        /// Reopens the current-user certificate picker until a certificate with a private key is
        /// chosen. Cancelling the picker returns and leaves the configuration unchanged.
        /// </summary>
        private void SelectCertificateForAuthField(FillablePkiConfiguration config)
        {
            if (config == null)
                return;

            X509Certificate2 certificate;
            do
            {
                certificate = CertificateHelper.GetStoreCertificiate(MultiFactorAuthenticationConfigViewResource.CertificateDialogTitle, MultiFactorAuthenticationConfigViewResource.CertificateDialogDesc, config.OnlyShowPkiValidCertificates, StoreLocation.CurrentUser);
                if (certificate == null)
                    return;

                if (!certificate.HasPrivateKey)
                {
                    // A certificate without a private key is rejected with this message, and the
                    // loop opens the picker again.
                    JalrotorMessageBoxHelper.ShowDialog(MultiFactorAuthenticationConfigViewResource.PrivateKeyMissing, MultiFactorAuthenticationConfigViewResource.PrivateKeyMissingTitle, MessageBoxButton.OK, MessageBoxImage.Hand, _uiScale);    
                }
                else
                {
                    break;
                }
            }
            while (certificate != null);

            config.Certificate = certificate;
        }

        /// <summary>
        /// Returns without action when there is no certificate. The command's CanExecute applies
        /// the same test.
        /// </summary>
        private void ShowAuthFieldCertificate(FillablePkiConfiguration config)
        {
            if (config?.Certificate == null)
                return;

            CertificateHelper.DisplayCertificate(config.Certificate);
        }

        /// <summary>
        /// Copies the value extracted from the configuration URL in StartLoginProcess. It stays
        /// empty until that step has appeared.
        /// </summary>
        private void CopySecret()
        {
            ClipboardHelper.CopyToClipboard(GoogleAuthSecret);
        }

        #endregion

        #endregion


        #region Properties

        public string ClientVersion => _clientVersion;

        public bool UserNameEnabled
        {
            get => _userNameEnabled;

            set => SetProperty(ref _userNameEnabled, value, () => UserNameEnabled);
        }

        public string HostIp
        {
            get => _hostIp;
            set => SetProperty(ref _hostIp, value, () => HostIp);
        }

        public string Dbname
        {
            get => _dbname;
            set => SetProperty(ref _dbname, value, () => Dbname);
        }

        /// <summary>
        /// Any change of user name clears the lock, which stops the countdown and re-enables the
        /// button. Assigning the same value keeps the lock.
        /// </summary>
        public string UserName
        {
            get => _userName;
            set
            {
                if (value != _userName)
                {
                    
                    LockedUntilUtc = null;
                }

                SetProperty(ref _userName, value, () => UserName);
            }
        }

        public bool ResolveDatabaseHostName
        {
            get => _resolveDatabaseHostName;
            set => SetProperty(ref _resolveDatabaseHostName, value, () => ResolveDatabaseHostName);
        }

        /// <summary>
        /// The setter stores the value only through _runOnUiThread, so an assignment made before
        /// initialization is dropped.
        /// </summary>
        public string GoogleAuthSecret
        {
            get => _googleAuthSecret;
            set => _runOnUiThread?.Invoke(() => { SetProperty(ref _googleAuthSecret, value, () => GoogleAuthSecret); });
        }

        public ClientSideCertificateValidation ClientSideCertificateValidation
        {
            get => _clientSideCertificateValidation;
            set => SetProperty(ref _clientSideCertificateValidation, value, () => ClientSideCertificateValidation);
        }

        /// <summary>
        /// Reads the field directly. It is true only with two or more choices, matching the branch
        /// in StartLoginProcess.
        /// </summary>
        public bool ShowAuthenticationSelection => _possibleAuthenticators.Count > 1;

        public bool ShowSmartCardProviderSelectionInformation => _currentAuthenticationStep is FillableSmartCardCredential;

        public bool ShowWelcomeTitle
        {
            get => _showWelcomeTitle;
            set => SetProperty(ref _showWelcomeTitle, value, () => ShowWelcomeTitle);
        }

        public bool ShowCancelButton
        {
            get => _showCancelButton;
            set => SetProperty(ref _showCancelButton, value, () => ShowCancelButton);
        }

        /// <summary>
        /// String that can be displayed, if 2-Factor-Login is enabled
        /// </summary>
        public string ChooseSecondFactorMessage
        {
            get => _chooseSecondFactorMessage;
            set => SetProperty(ref _chooseSecondFactorMessage, value, () => ChooseSecondFactorMessage);
        }

        public bool ShowNextStepButton
        {
            // Combines the host switch with the wizard state. The button is hidden while choosing
            // among requirements or for a smart card step, where SelectProvider submits instead.
            get => _showNextStepButton && !ShowAuthenticationSelection && !ShowSmartCardProviderSelectionInformation;
            set => SetProperty(ref _showNextStepButton, value, () => ShowNextStepButton);
        }

        public bool ShowNotUserLinkButton
        {
            get => _showNotUserLinkButtonButton;
            set
            {
                SetProperty(ref _showNotUserLinkButtonButton, value, () => ShowNotUserLinkButton);
                // IsNotUserLinkButtonVisible depends on this value, so it is raised as well.
                RaisePropertyChanged(nameof(IsNotUserLinkButtonVisible));
            }
        }

        /// <summary>
        /// Visible only when enabled and a step is shown, so the link never appears on the
        /// user-name page.
        /// </summary>
        public bool IsNotUserLinkButtonVisible => ShowNotUserLinkButton && CurrentAuthenticationObject != null;

        public AuthenticatorOperationMode OperationMode => _operationMode;

        /// <summary>
        /// Picks the caption in priority order: a lock shows the countdown text, no step shows the
        /// next caption, then the delete-factor requirement, a password change, and any other
        /// AuthType containing ConfigurationRequirement each get their own caption. Everything else
        /// shows authenticate. For example, a non-password step typed
        /// GoogleAuthConfigurationRequirement gets the configure caption.
        /// </summary>
        public string NextStepButtonText
        {
            get
            {
                if (_lockedUntilUtc != null)
                    return _lockedText;

                if (_currentAuthenticationObject == null)
                {
                    return LoginViewResource.NextStepButtonActionNext;
                }

                if (_currentAuthenticationObject.AuthType is @"DeleteFactorConfigurationRequirement")
                {
                    return LoginViewResource.NextStepButtonActionDeleteFactor;
                }

                if (_currentAuthenticationObject is FillableChangePasswordAuthentication)
                {
                    return LoginViewResource.NextStepButtonSave;
                }

                if (_currentAuthenticationObject.AuthType.Contains("ConfigurationRequirement"))
                {
                    return LoginViewResource.NextStepButtonActionConfigure;
                }
                
                return LoginViewResource.NextStepButtonActionAuthenticate;
            }
        }

        /// <summary>
        /// Disabled while a request runs or while any lock value is stored, even one already in the
        /// past.
        /// </summary>
        public bool IsNextStepButtonEnabled => !IsAuthenticating && _lockedUntilUtc == null;

        public AddRangeObservableCollection<FillableAuthentication> PossibleAuthenticators
        {
            get => _possibleAuthenticators;
            // Replacing the collection raises the dependent properties but does not move the
            // change handler the constructor attached to the old instance.
            set
            {
                SetProperty(ref _possibleAuthenticators, value, () => PossibleAuthenticators);
                RaisePropertyChanged(nameof(ShowAuthenticationSelection));
                RaisePropertyChanged(nameof(ShowSmartCardProviderSelectionInformation));
                RaisePropertyChanged(nameof(ShowNextStepButton));
                RaisePropertyChanged(nameof(NextStepButtonText));
            }
        }

        public DateTime? LockedUntilUtc
        {
            get => _lockedUntilUtc;
            // Always raises IsLocked. A value starts the timer, and a past time is cleared on the
            // next tick. Null stops the timer, refocuses the first field, and refreshes the
            // caption and enabled state.
            set
            {
                _lockedUntilUtc = value;
                RaisePropertyChanged(() => IsLocked);

                if (_lockedUntilUtc != null)
                {
                    StartLoginLockTimer();
                }
                else
                {
                    StopLoginLockTimer();

                    SetFocusToFirstField();

                    this.RaisePropertiesChanged(nameof(NextStepButtonText), nameof(this.IsNextStepButtonEnabled));
                }
            }
        }

        /// <summary>
        /// True only while the expiry lies in the future. A past time still stored in
        /// LockedUntilUtc counts as unlocked here.
        /// </summary>
        public bool IsLocked => LockedUntilUtc.HasValue && LockedUntilUtc > DateTime.UtcNow;

        public string LockedText
        {
            get => _lockedText;
            set => SetProperty(ref _lockedText, value, () => LockedText);
        }

        public string FoundUser
        {
            get => _foundUser;
            set => SetProperty(ref _foundUser, value, () => FoundUser);
        }

        public bool IsAuthenticating
        {
            get => _isAuthenticating;
            // Also raises IsNextStepButtonEnabled, which depends on this value.
            set
            {
                SetProperty(ref _isAuthenticating, value, () => IsAuthenticating);
                RaisePropertiesChanged(nameof(IsNextStepButtonEnabled));
            }
        }

        public bool FocusUserName
        {
            get => _focusUserName;
            set => SetProperty(ref _focusUserName, value, () => FocusUserName);
        }

        public FillableAuthentication CurrentAuthenticationObject
        {
            get => _currentAuthenticationObject;
            // Every assignment, even of the same value, refreshes the dependent properties and
            // moves the focus.
            set
            {
                SetProperty(ref _currentAuthenticationObject, value, () => CurrentAuthenticationObject);
                RaisePropertiesChanged(nameof(ShowUsernameAuthentication), nameof(IsNotUserLinkButtonVisible), nameof(NextStepButtonText));
                SetFocusToFirstField();
            }
        }

        public bool ShowUsernameAuthentication => CurrentAuthenticationObject == null;

        public string WarningMessage
        {
            get => _warningMessage;
            set => SetProperty(ref _warningMessage, value, () => WarningMessage);
        }

        public ImageSource UserProfileImageSource
        {
            get => _userProfileImageSource;
            set
            {
                // Marshalled to the UI thread, so a value set before initialization is dropped.
                _runOnUiThread?.Invoke(() =>
                {
                    SetProperty(ref _userProfileImageSource, value, () => UserProfileImageSource);
                });
            }
        }

        public bool ShowUserProfileImage
        {
            get { return _showUserProfileImage; }
            set
            {
                // Same UI-thread marshalling as UserProfileImageSource; StartLoginProcess always
                // sets the two together.
                _runOnUiThread?.Invoke(() =>
                {
                    SetProperty(ref _showUserProfileImage, value, () => ShowUserProfileImage);
                });
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each command is created on first access and cached in its field, so the view always
        /// binds to the same instance.
        /// </summary>
        public DelegateCommand ExecuteAuthenticationStepCommand =>
            _executeAuthenticationStepCommand ?? (_executeAuthenticationStepCommand = new DelegateCommand(ExecuteAuthenticationStep));

        /// <summary>
        /// Unlike RestartLoginProcess, this command only resets the wizard and never starts a new
        /// login.
        /// </summary>
        public DelegateCommand RestartLoginProcessCommand =>
            _restartLoginProcessCommand ?? (_restartLoginProcessCommand = new DelegateCommand(() =>
            {
                ResetLoginProcess();
            }));

        public DelegateCommand CancelLoginProcessCommand =>
            _cancelLoginProcessCommand ?? (_cancelLoginProcessCommand = new DelegateCommand(CancelLoginProcess));

        public DelegateCommand FillCurrentUserCommand =>
            _fillCurrentUserCommand ??
            (_fillCurrentUserCommand = new DelegateCommand(FillCurrentUser, () => UserNameEnabled));

        public DelegateCommand<FillableAuthentication> SelectAuthenticatorCommand =>
            _selecteFillableAuthenticatorCommand ??
            (_selecteFillableAuthenticatorCommand = new DelegateCommand<FillableAuthentication>(SelectAuthenticator));

        public DelegateCommand FillAdministratorCommand =>
            _fillAdministratorCommand ??
            (_fillAdministratorCommand = new DelegateCommand(FillAdministratorUser));

        public DelegateCommand<string> OpenUrlInBrowserCommand =>
            _openUrlInBrowserCommand ??
            (_openUrlInBrowserCommand = new DelegateCommand<string>(OpenUrlInBrowser));

        public DelegateCommand<FillablePkiConfiguration> SelectCertificateForAuthFieldCommand =>
            _selectCertificateForAuthFieldCommand ??
            (_selectCertificateForAuthFieldCommand = new DelegateCommand<FillablePkiConfiguration>(SelectCertificateForAuthField));

        public DelegateCommand<FillablePkiConfiguration> ShowAuthFieldCertificateCommand =>
            _showAuthFieldCertificateCommand ??
            (_showAuthFieldCertificateCommand = new DelegateCommand<FillablePkiConfiguration>(ShowAuthFieldCertificate,
                config => config?.Certificate != null));

        /// <summary>
        /// Takes the provider chosen in the view and submits the smart card step in one action.
        /// </summary>
        public DelegateCommand<string> SelectProviderCommand =>
            _selectProviderCommand ?? (_selectProviderCommand = new DelegateCommand<string>(SelectProvider));

        public DelegateCommand CopySecretCommand =>
            _copySecretCommand ?? (_copySecretCommand = new DelegateCommand(CopySecret));

        #endregion
    }
}
