/*
 * Holds the WPF client's application-wide UI state: popup content, the wait indicator, session
 * flags, and version and connection indicators. Each is a property that raises PropertyChanged
 * through SetProperty only when its value changes. The constructor reads command-line switches for
 * auto-login, loads the application icon, unregisters the ps8 URI scheme and starts a ps8
 * listener, whose messages are parsed and passed to the active module's view model. The class also
 * saves and loads ClientSettings as JSON and shows notifications on the UI dispatcher. It
 * registers itself as the callback of the credentials exchange controller and forwards received
 * credentials to the main window's login view model.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using JalrotorWindowLib;
using PsrClientLayer;
using PsrClientLayer.Annotations;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrKeyLib;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using BridaTix.Controls;
using BridaTix.Helpers;
using WelviRel;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Login;
using PsrWpfClient.Wpf.Controls;
using PsrWpfClient.Wpf.Helper;
using Size = System.Windows.Size;

namespace PsrWpfClient.Utils
{
    /// <summary>
    /// Passed as the UI callback to CredentialsExchangeController.Initialize, so the exchange
    /// controller can reach this instance.
    /// </summary>
    public class PsrWpfClient : INotifyPropertyChanged, IDisposable, ICredentialUiCallback
    {
        /// <summary>
        /// Reads PasswordTextHelper.DefaultQualityTexts on every access and returns its current
        /// value.
        /// </summary>
        [Obsolete("Use 'BridaTix.Helpers.PasswordTextHelper.DefaultQualityTexts' instead!")]
        public static BridaTix.BindingObjects.PasswordBoxQualityTexts PasswordBoxEditQualityTexts => PasswordTextHelper.DefaultQualityTexts;

        private object _popupContent;
        private ContentLocation _popupContentLocation;
        private Size? _popupContentSize;

        public object PopupContent
        {
            get => _popupContent;
            private set => SetProperty(ref _popupContent, value);
        }

        public ContentLocation PopupContentLocation
        {
            get => _popupContentLocation;
            private set => SetProperty(ref _popupContentLocation, value);
        }

        public Size? PopupContentSize
        {
            get => _popupContentSize;
            private set => SetProperty(ref _popupContentSize, value);
        }
        public System.Drawing.Icon ApplicationIcon { get; private set; }
        public SessionId SessionId { get; set; }
        public PsrKeyHelper KeyHelper { get; set; }
        public KeyboardHookHelper KeyboardHelper { get; private set; }

        private bool _isApplicationWaitIndicatorVisible;
        public bool IsApplicationWaitIndicatorVisible
        {
            get => _isApplicationWaitIndicatorVisible;
            private set => SetProperty(ref _isApplicationWaitIndicatorVisible, value);
        }
        private string _waitIndicatorText;
        public string WaitIndicatorText
        {
            get => _waitIndicatorText;
            private set => SetProperty(ref _waitIndicatorText, value);
        }

        private bool _isRdpSession;
        public bool IsRdpSession
        {
            get => _isRdpSession;
            private set => SetProperty(ref _isRdpSession, value);
        }

        private bool _isSecureConnection;
        public bool IsSecureConnection
        {
            get => _isSecureConnection;
            set => SetProperty(ref _isSecureConnection, value);
        }

        private bool _isDatabaseAdmin;
        public bool IsDatabaseAdmin
        {
            get => _isDatabaseAdmin;
            set => SetProperty(ref _isDatabaseAdmin, value);
        }

        public bool RibbonClose { get; set; }
        public bool TrayMenuClose { get; set; }

        public bool RestartClientOnClosing { get; set; }

        private byte[] _encryptedUserpassword;
        /// <summary>
        /// Cleared by Logout.
        /// </summary>
        internal byte[] EncryptedUserpassword // do not use this property, it is for util purposes
        {
            get => _encryptedUserpassword;
            set => _encryptedUserpassword = value;
        }

        /// <summary>
        /// While this is null, ShowNotification returns without showing anything, and so do
        /// Critical errors passed to ShowError.
        /// </summary>
        public INotificationService NotificationService { get; internal set; }
        public bool IgnoreAutoLogin { get; private set; }
        public bool AutoLoggedIn { get; internal set; }
        /// <summary>
        /// Reads CurrentSession on every access, so the value follows the current session.
        /// </summary>
        public bool IsDebugMode => CurrentSession.Debug;

        private bool _autoSelectDatabaseAndUser;
        public bool AutoSelectDatabaseAndUser
        {
            get => _autoSelectDatabaseAndUser;
            set => SetProperty(ref _autoSelectDatabaseAndUser, value);
        }
        private string _autoSelectedDatabaseName;
        public string AutoSelectedDatabaseName
        {
            get => _autoSelectedDatabaseName;
            set => SetProperty(ref _autoSelectedDatabaseName, value);
        }
        private string _autoUserName;
        public string AutoUserName
        {
            get => _autoUserName;
            set => SetProperty(ref _autoUserName, value);
        }

        /// <summary>
        /// Starts as true; nothing in this class changes it.
        /// </summary>
        private bool _autoLoginCheckIncoming = true;
        public bool AutoLoginCheckIncoming
        {
            get => _autoLoginCheckIncoming;
            set => SetProperty(ref _autoLoginCheckIncoming, value);
        }
        /// <summary>
        /// Queried from the current process on each read, so it reflects whichever window is the
        /// process main window at that moment.
        /// </summary>
        public IntPtr MainWindowHandle => Process.GetCurrentProcess().MainWindowHandle;

        private bool _isServerVersionNewer;
        public bool IsServerVersionNewer
        {
            get => _isServerVersionNewer;
            set
            {
                // The tooltip notification is raised even when SetProperty finds no change, so
                // bindings re-read the formatted version text every time.
                SetProperty(ref _isServerVersionNewer, value);
                OnPropertyChanged(nameof(ClientDeprecatedToolTip));
            }
        }

        /// <summary>
        /// Formats the resource text with the server version first and the client version second.
        /// </summary>
        public string ClientDeprecatedToolTip => string.Format(MainWindowViewResource.ServerNewerThanClientToolTip, App.ServerFileVersion, App.ClientFileVersion);

        private bool _isClientDevVersion;
        public bool IsClientDevVersion
        {
            get => _isClientDevVersion;
            set => SetProperty(ref _isClientDevVersion, value);
        }

        private bool _isServerDevVersion;
        public bool IsServerDevVersion
        {
            get => _isServerDevVersion;
            set => SetProperty(ref _isServerDevVersion, value);
        }

        private bool _realtimeUpdateConnectionDown;
        public bool RealtimeUpdateConnectionDown
        {
            get => _realtimeUpdateConnectionDown;
            set => SetProperty(ref _realtimeUpdateConnectionDown, value);
        }
        private bool _isSimpleMode;
        public bool IsSimpleMode
        {
            get => _isSimpleMode;
            set => SetProperty(ref _isSimpleMode, value);
        }

        private bool _dataImagesLoaded;
        public bool DataImagesLoaded
        {
            get => _dataImagesLoaded;
            set => SetProperty(ref _dataImagesLoaded, value);
        }

        private int _lightClientTileScale;
        public int LightClientTileScale
        {
            get => _lightClientTileScale;
            set => SetProperty(ref _lightClientTileScale, value);
        }

        private double _lightClientZoomValue;
        public double LightClientZoomValue
        {
            get => _lightClientZoomValue;
            set => SetProperty(ref _lightClientZoomValue, value);
        }

        public PsrWpfClient(string[] args)
        {
            // The session id is created first, so SessionId is already set when the rest of the
            // constructor runs.
            GenerateNewSessionId();

            // The result is stored once at construction and not re-checked, even if the session
            // type changes later.
            IsRdpSession = DetectRdpSession();

            foreach (var arg in args)
            {
                // The switch is matched without regard to case and with either a slash or a dash
                // prefix. Every argument is checked, so any one match sets the flag.
                if (arg.ToLower() == "/ignoreautologin" ||
                    arg.ToLower() == "-ignoreautologin")
                {
                    IgnoreAutoLogin = true;
                }
            }

            // Unlike the switch above, this prefix test is case-sensitive and takes only the first
            // matching argument.
            var loginDataArg = args.FirstOrDefault(a => a.StartsWith("/logindata"));
            if (!string.IsNullOrWhiteSpace(loginDataArg))
            {
                AutoSelectDatabaseAndUser = true;
                // For "/logindata db='Db1'; u='user1'" the groups yield "Db1" and "user1". The
                // greedy ".*" runs to the last quote that still fits the pattern.
                var regex = Regex.Match(loginDataArg, @"/logindata db='(?<databaseName>.*)';\s*u='(?<userName>.*)'");
                var groups = regex.Groups;
                // If the pattern does not match, both groups are unsuccessful and give empty
                // strings, while AutoSelectDatabaseAndUser stays true.
                AutoSelectedDatabaseName = groups["databaseName"].ToString();
                AutoUserName = groups["userName"].ToString();
            }

            InitApplicationIcon();
            try
            {
                // A failure here is logged and does not stop construction, so the listener below
                // is still started.
                UriHelper.UnregisterUriScheme("ps8");
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Error on unregistering URI scheme:", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.WpfAndUi);
            }
            StartProtocolListener();
        }

        public void GenerateNewSessionId()
        {
            // Each call creates a fresh GUID-based id and replaces the previous one.
            SessionId = new SessionId(Guid.NewGuid().ToString());
        }

        public void Logout()
        {
            // Dropping the stored password means it cannot be reused after logout. The realtime
            // flag is reset so the next session starts without a "connection down" indicator.
            EncryptedUserpassword = null;
            RealtimeUpdateConnectionDown = false;
        }

        public void ShowApplicationWaitIndicator(string waitingText)
        {
            // The text is set before the indicator becomes visible, so bindings never show the
            // indicator with the previous text.
            WaitIndicatorText = waitingText;
            IsApplicationWaitIndicatorVisible = true;
        }

        public void HideApplicationWaitIndicator()
        {
            // WaitIndicatorText is kept and is overwritten by the next
            // ShowApplicationWaitIndicator call.
            IsApplicationWaitIndicatorVisible = false;
        }

        public void SaveSettings()
        {
            // Without settings in the current session there is nothing to write, and no file is
            // touched.
            var settings = CurrentSession.GetSettings<ClientSettings>();
            if (settings == null)
            {
                return;
            }     

            // If the file next to the executable exists, it is overwritten. Otherwise the settings
            // go to PsrConfigPath.
            if (File.Exists(WelroDex.ConstClient.PsrConfigExePath))
            {
                MtoSerializationLib.JsonFileHelper.SaveJsonFile(settings, WelroDex.ConstClient.PsrConfigExePath);
                return;
            }

            // only if PsrWpfClient in \bin\Debug
            MtoSerializationLib.JsonFileHelper.SaveJsonFile(settings, WelroDex.ConstClient.PsrConfigPath);
        }

        public ClientSettings LoadSettings()
        {
            // Uses the same file choice as SaveSettings, so settings load from the location they
            // were saved to.
            if (File.Exists(WelroDex.ConstClient.PsrConfigExePath))
            {
                return MtoSerializationLib.JsonFileHelper.LoadJsonFile<ClientSettings>(WelroDex.ConstClient.PsrConfigExePath);
            }
            // only if PsrWpfClient in \bin\Debug
            return MtoSerializationLib.JsonFileHelper.LoadJsonFile<ClientSettings>(WelroDex.ConstClient.PsrConfigPath);
        }

        public void ShowNotification(string message, ICommand command = null)
        {
            if (NotificationService == null)
            {
                return;
            }
            // Invoke runs the dialog synchronously on the UI thread and blocks the caller until it
            // returns. Without a current Application, nothing is shown.
            Application.Current?.Dispatcher.Invoke(() => Win8NotificationDialog.Show(NotificationService, message, command));
        }

        /// <summary>
        /// The toast of a notification: its view model, filled through the session's aggregators; before
        /// a session exists, the text itself.
        /// </summary>
        internal object CreateToast(string message)
        {
            var toast = new ToastNotificationViewModel();
            CurrentSession.Aggregators?.PublishAddEvent(SessionId, new ToastNotificationData { NotificationText = message, NotificationType = NotificationType.Information });
            // The view model is returned only if IsVisible is already true after the publish.
            // Otherwise the caller gets the plain message string.
            return toast.IsVisible ? toast : message;
        }

        public void CloseAllWindows()
        {
            try
            {
                // The loop counts down because closing a window removes it from the collection. It
                // stops before index 0, so the window at index 0 stays open. Windows that are not
                // DXWindow give null from the cast and are skipped.
                for (var i = Application.Current.Windows.Count - 1; i > 0; i--)
                {
                    (Application.Current.Windows[i] as DevExpress.Xpf.Core.DXWindow)?.Close();
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on CloseAllWindows", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }
        }

        /// <summary>
        /// The Win32 SM_REMOTESESSION metric index, used by DetectRdpSession.
        /// </summary>
        private const int SM_REMOTESESSION = 0x1000;

        public void StartKeyboardHook(IMainWindowActions mainWindowActions)
        {
            // The previous hook helper is disposed first, so repeated calls leave only one hook
            // active.
            KeyboardHelper?.Dispose();
            KeyboardHelper = new KeyboardHookHelper(mainWindowActions);
        }

        private bool DetectRdpSession()
        {
            // GetSystemMetrics returns nonzero for this metric when the process runs in a Remote
            // Desktop session.
            return User32.GetSystemMetrics((SystemMetric)SM_REMOTESESSION) != 0;
        }

        private void InitApplicationIcon()
        {
            try
            {
                // Loads the icon from the PSRClient assembly's embedded resources. A missing
                // resource leaves ApplicationIcon null.
                var iconStream = Application.GetResourceStream(new Uri(@"pack://application:,,,/PSRClient;component/PSR.ico"))?.Stream;
                if (iconStream == null)
                {
                    return;
                }

                ApplicationIcon = new System.Drawing.Icon(iconStream);
                // The stream is disposed once the Icon has been constructed from it.
                iconStream.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are only recorded in the debug log, and ApplicationIcon remains null.
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.WpfAndUi);
            }
        }

        private void StartProtocolListener()
        {
            try
            {
                // Listens on the same ps8 scheme that the constructor unregistered. Each received
                // message goes to OnUriMessage.
                var receiver = new UriReceiver("ps8");
                receiver.StartService(OnUriMessage);
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on StartProtocolListener", ex, PsrTraceCategories.WpfAndUi, EscalationLevels.ErrorMessage);
            }
        }

        private void OnUriMessage(object sender, string message)
        {
            // The parse result is left in ExternalLinkHelper's static properties, which are read
            // below. Messages that fail to parse are ignored.
            if (!ExternalLinkHelper.ParseExternalLink(message))
            {
                return;
            }

            // If the main window, its view model or an active module is missing, the message is
            // dropped without error.
            var mainViewModel = Application.Current?.MainWindow?.DataContext as MainWindowViewModel;
            var viewModel = mainViewModel?.GetActiveModuleViewModel();

            viewModel?.OpenDocumentFromUriMessage(ExternalLinkHelper.ParsedType, ExternalLinkHelper.ParsedId,
                ExternalLinkHelper.ParsedType2, ExternalLinkHelper.ParsedId2);
        }

        public virtual event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Equals handles null on either side, so assigning null over null raises no event.
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public void ShowPopup(object viewModel, ContentLocation popupContentLocation, Size? size = null)
        {
            PopupContentSize = size;
            PopupContentLocation = popupContentLocation;

            // Setting null first makes the content change even when the same view model is shown
            // again, so bindings always refresh. Size and location are set before the content so
            // the view already has them when the content arrives.
            PopupContent = null;
            PopupContent = viewModel;
        }

        public void ClosePopup()
        {
            // Only the content is cleared; size and location keep their last values until the next
            // ShowPopup.
            PopupContent = null;
        }

        public void LoginWithCredentialData(CredentialData credentialData)
        {
            // The login view model is looked up on the calling thread before the background task
            // starts.
            var mainViewModel = Application.Current?.MainWindow?.DataContext as MainWindowViewModel;
            var loginViewModel = mainViewModel?.LoginViewModel;

            // The login runs on a thread-pool task that is not awaited, so this method returns at
            // once and exceptions from the login are not seen by the caller.
            Task.Run(async () =>
            {
                if (loginViewModel != null)
                {
                    await loginViewModel?.LoginWithCredentialData(credentialData);
                }
            });
        }

        public void ShowError(Exception ex, ErrorLevel errorLevel)
        {
            // Every error is logged under the Wcf category, whatever its level.
            DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Wcf);

            // Only Critical errors are shown to the user as a notification.
            if (errorLevel == ErrorLevel.Critical)
            {
                var message = ExceptionHelper.GetExceptionText(ex);
                ShowNotification(message);
            }
        }

        public void LogInfo(string info)
        {
            // Info messages are traced at debug level under the Wcf category.
            PsrTrace.ReportMessage(null, info, EscalationLevels.DebugMessage, PsrTraceCategories.Wcf);
        }

        public Task<bool> StartCredentialsExchangeService()
        {
            var versionString = VersionHelper.GetClientVersionString();
            // A new instance id is generated on each call.
            var clientInstanceId = Guid.NewGuid();
            // The lambda reads KeyHelper each time it runs, so a KeyHelper assigned after this
            // call is still used.
            var callback = new CredentialExchangeAdapter(x => KeyHelper);
            CredentialsExchangeController.Initialize(this, callback, clientInstanceId, "WPFClient", versionString);
            // If the controller has no Instance after Initialize, the caller receives null instead
            // of a task.
            return CredentialsExchangeController.Instance?.AskOtherClientsForCredentialData();
        }

        public void Dispose()
        {
            // Disposes only the keyboard hook; the URI listener and the icon are not disposed
            // here.
            KeyboardHelper?.Dispose();
        }
    }
}
