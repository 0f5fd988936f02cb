/*
 * Runs a tray-resident single-sign-on client that keeps a list of SsoSession objects, each signed
 * in through an online Agent, an OfflineAgent or neither, plus a string id in _currentSession that
 * selects the current one. A successful login through the login window fills a session, starts the
 * browser-extension websocket and the window monitoring in SsoService, caches containers and
 * templates, and starts a one-minute timer that logs out online sessions idle past their database
 * logout time. Browser extensions reach this class through the listener callbacks at the end (init
 * and key exchange, autofill, clipboard copy, template save and delete). Window monitoring calls
 * OnSsoServiceRequestConfig to get a matched configuration filled with container values. Settings
 * are stored as JSON and handed to CurrentSession; IPC messages, option changes and
 * terminal-server port assignment restart the websocket and the monitoring.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using Hardcodet.Wpf.TaskbarNotification;
using JalrotorClipboardLib;
using TorsaRo.AES;
using TorsaRo.PBKDF2;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using AlleRo;
using WelroDex;
using MtoSerializationLib;
using JalrotorStringLib;
using SeltaTra;
using PsrAuthenticationObjectLib;
using PsrClientLayer;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrClientLib;
using PsrCredentialExchangeLib;
using PsrKeyLib;
using PrisaRio;
using TelneNia.Base;
using TelneNia.Extensions;
using TelneNia.Handler;
using TelneNia.Model;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.DataConversion;
using DalvoFen.DataObjects;
using AlleLio;
using AlleLio.Language;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.ViewModel;
using PsrSsoClient.Communication;
using PsrSsoClient.Helper;
using PsrSsoClient.View;
using PsrSsoClient.ViewModel;
using PsrSsoIpcLib;
using PsrSsoLib;
using PsrSsoLib.BrowserExtensions;
using SeldaTro;
using CalbeTix.Language;
using PsrSsoServiceLib;
using ExceptionHelper = AlleLio.ExceptionHelper;

namespace PsrSsoClient.Base
{
    public class SsoClient : IExtensionListener, IPortExchangeListener, ICredentialUiCallback
    {
        /// <summary>
        /// Order matters here: a session id must exist before OnSessionIdRequest is wired and
        /// before CreateSession runs. InitializeSettings must run before the IsOnTerminalServer
        /// check below, because that property is only set inside InitializeSettings.
        /// </summary>
        public SsoClient(string[] args)
        {
            Sessions = new List<SsoSession>();

            _connectedIeExtensions = new List<Tuple<string, bool>>();

            GenerateNewSessionId();

            // The lambda reads the _currentSession field each time it is called, so it reports
            // whichever session is current at that moment, not the one created just above.
            CurrentSession.OnSessionIdRequest = () => new SessionId(_currentSession);

            CreateSession();

            StartIpcReceiver();
            // InitializeSettings reads port and autofill flags from CurrentSession, which only
            // holds settings once CreateSession has run.
            InitializeSettings();

            // On a terminal server the port exchange client starts right away; the websocket
            // itself waits for a port through WebsocketPortAssigned or a later StartWebsocket.
            if (IsOnTerminalServer) ConnectToSsoService();
            // Only IgnoreAutoLogin is set from the arguments; everything else is already running
            // by this point.
            CheckStartArgs(args);
        }

        /// <summary>
        /// TimerOnElapsed starts a new receiver whenever _receiver is null or disconnected, so a
        /// stop made while the logout timer runs lasts only until the next tick.
        /// </summary>
        public void StopIpcReceiver()
        {
            _receiver?.Dispose();
            _receiver = null;
        }

        /// <summary>
        /// The id comes from the caller and is not checked against existing sessions; a repeated id
        /// adds a second SsoSession, and the FirstOrDefault lookups elsewhere then find the earlier
        /// one.
        /// </summary>
        public void UseNewSessionId(string sessionId)
        {
            _currentSession = sessionId;
            var session = new SsoSession(_currentSession);
            Sessions.Add(session);

            SetCurrentSession(session);
        }

        /// <summary>
        /// When no settings file can be read, fresh ClientSettings are used. The save and load
        /// delegates let CurrentSession persist by itself, as AutofillActiveChanged does through
        /// CurrentSession.SaveSettings.
        /// </summary>
        public void CreateSession()
        {
            IApplicationSettings settings = LoadSettings() ?? new ClientSettings();

            CurrentSession.CreateSession(ApplicationType.Sso, settings, SaveSettings, LoadSettings);
        }

        /// <summary>
        /// A new random GUID string becomes the id of a fresh, not yet logged-in session, which is
        /// also made current.
        /// </summary>
        public void GenerateNewSessionId()
        {
            _currentSession = Guid.NewGuid().ToString();

            var session = new SsoSession(_currentSession);
            Sessions.Add(session);

            SetCurrentSession(session);
        }

        /// <summary>
        /// The file at PsrConfigExePath is used only when it already exists; this method never
        /// creates it, so without it settings go to PsrConfigPath. LoadSettings makes the same
        /// choice, so reads and writes hit the same file.
        /// </summary>
        public void SaveSettings()
        {
            if (File.Exists(ConstClient.PsrConfigExePath))
            {
                JsonFileHelper.SaveJsonFile(CurrentSession.GetSettings<ClientSettings>(), ConstClient.PsrConfigExePath);
            }
            else
            {
                JsonFileHelper.SaveJsonFile(CurrentSession.GetSettings<ClientSettings>(), ConstClient.PsrConfigPath);
            }
        }

        public IApplicationSettings LoadSettings()
        {
            if (File.Exists(ConstClient.PsrConfigExePath))
            {
                return JsonFileHelper.LoadJsonFile<ClientSettings>(ConstClient.PsrConfigExePath);
            }
            return JsonFileHelper.LoadJsonFile<ClientSettings>(ConstClient.PsrConfigPath);
        }

        /// <summary>
        /// Does nothing when no NotificationService is attached or notifications are turned off.
        /// Dispatcher.Invoke blocks the calling thread until the dialog call returns on the UI
        /// thread, so it can be called from socket or timer threads.
        /// </summary>
        public void ShowNotification(string message)
        {
            if (NotificationService == null || !CurrentSession.GetSettings<IApplicationSettings>().SsoShowNotifications) return;

            Application.Current.Dispatcher.Invoke(() => Win8NotificationDialog.Show(NotificationService, message));
        }

        /// <summary>
        /// Unlike ShowNotification, this returns quietly when settings are null. It falls back to
        /// the application name for the title and to BalloonIcon.None when InitializeTaskbarIcon
        /// could not load an icon.
        /// </summary>
        public void ShowTrayNotification(string text, string title = null)
        {
            IApplicationSettings settings = CurrentSession.GetSettings<IApplicationSettings>();

            if (settings == null || !settings.SsoShowNotifications) return;

            if (title == null)
            {
                title = SsoBaseResource.ApplicationName;
            }

            if (ApplicationIcon != null)
            {
                Taskbar.ShowBalloonTip(title, text, ApplicationIcon, true);
            }
            else
            {
                Taskbar.ShowBalloonTip(title, text, BalloonIcon.None);
            }
        }

        /// <summary>
        /// Builds the flat container list sent to browser extensions. Each container is tagged with
        /// the database and user name of the session it came from. Only containers from an online
        /// Agent also get the SessionId and SortPriority 1000; offline ones keep the defaults of
        /// those properties.
        /// </summary>
        public List<ExtensionContainer> LoadSsoContainers()
        {
            List<ExtensionContainer> extensionContainers = new List<ExtensionContainer>();
            foreach (SsoSession session in Sessions)
            {
                List<ExtensionContainer> loadedContainers = new List<ExtensionContainer>();
                if (session.Agent != null)
                {
                    loadedContainers = session.Agent.LoadSsoContainers()
                        .Select(data => new ExtensionContainer
                        {
                            ContainerId = data.ContainerId,
                            ContainerName = data.ContainerName,
                            ContainerUserName = data.ContainerUserName,
                            Urls = data.Urls,
                            DatabaseName = session.DatabaseName,
                            DatabaseUserName = session.UserName,
                            Autofill = data.Autofill,
                            Autosubmit = data.Autosubmit,
                            MatchSubdomain = data.MatchSubdomain,
                            SessionId = session.SessionId,
                            SortPriority = 1000
                        }).ToList();
                }

                if (session.OfflineAgent != null)
                {
                    loadedContainers = session.OfflineAgent.LoadSsoContainers()
                        .Select(data => new ExtensionContainer
                        {
                            ContainerId = data.ContainerId,
                            ContainerName = data.ContainerName,
                            ContainerUserName = data.ContainerUserName,
                            Urls = data.Urls,
                            DatabaseName = session.DatabaseName,
                            DatabaseUserName = session.UserName,
                            Autofill = data.Autofill,
                            Autosubmit = data.Autosubmit,
                            MatchSubdomain = data.MatchSubdomain
                        }).ToList();
                }

                // A session with neither agent adds an empty list and still writes a debug entry
                // with count 0.
                extensionContainers.AddRange(loadedContainers);

                DebugHelper.AddDebugEntry($"{loadedContainers.Count} containers loaded for database {session.DatabaseName}");
            }

            return extensionContainers;
        }

        /// <summary>
        /// Each session's Templates is replaced by a new empty list before loading, so sessions
        /// without an online Agent end with an empty, non-null list. GetTemplateForUrl and
        /// OnSaveTemplate depend on that. An exception is logged and ends the loop, leaving later
        /// sessions with the lists they had before.
        /// </summary>
        public void LoadTemplates()
        {
            try
            {
                foreach (SsoSession session in Sessions)
                {
                    session.Templates = new List<JalrotorApplication>();

                    if (session.Agent != null)
                    {
                        List<JalrotorApplication> templates = session.Agent?.LoadTemplates();
                        if (templates != null)
                        {
                            session.Templates.AddRange(templates);
                        }

                        DebugHelper.AddDebugEntry($"{templates?.Count ?? 0} web applications loaded for database {session.DatabaseName}");
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Database);
            }
        }

        /// <summary>
        /// Only the id is stored; the session object itself is not kept, and a null argument
        /// throws.
        /// </summary>
        public void SetCurrentSession(SsoSession session)
        {
            _currentSession = session.SessionId;
        }

        /// <summary>
        /// The connection is mapped to a SessionId through CurrentSession and matched against
        /// Sessions by its string form. Returns the session that was logged out, or null when
        /// either lookup fails.
        /// </summary>
        public SsoSession Logout(Connection connection)
        {
            SessionId currentSessionId = CurrentSession.GetSessionIdForConnection(connection);
            if (currentSessionId == null) return null;

            SsoSession currentSession = Sessions.FirstOrDefault(x => x.SessionId == currentSessionId.ToString());
            if (currentSession != null)
            {
                Logout(currentSession);
                ((App)Application.Current).ClearLogoutMenuItem(currentSession.DatabaseName);

                return currentSession;
            }

            return null;
        }

        /// <summary>
        /// An open login window is restored, shown or activated instead of creating a second one.
        /// Otherwise a new window gets two callbacks: the first picks the session id the login will
        /// use, the second handles the login result.
        /// </summary>
        internal async Task ShowLoginWindow(bool startMinimizedToTray = false)
        {
            if (_loginWindow != null && !_loginWindow.IsClosed)
            {
                if (_loginWindow.WindowState == WindowState.Minimized) _loginWindow.WindowState = WindowState.Normal;

                if (!_loginWindow.IsLoaded)
                {
                    ShowWindow(_loginWindow);
                }
                else
                {
                    _loginWindow.Activate();
                }

                return;
            }

            _loginWindow = null;

            _loginWindow = new SsoLoginWindow(() =>
            {
                // A session with neither agent has not logged in yet. Reusing it keeps repeated
                // login attempts from piling up empty sessions; a new one is made only when every
                // session is logged in.
                SsoSession session = Sessions.FirstOrDefault(s => s.Agent == null && s.OfflineAgent == null);
                if (session == null)
                {
                    GenerateNewSessionId();
                    CreateSession();

                    return _currentSession;
                }

                _currentSession = session.SessionId;
                return session.SessionId;
            }, (loginSuccessful, offlineConnection, connectionProfileId) =>
            {
                bool loadSsoContainers = false;

                // When the websocket is not running yet, StartWebsocket starts it and extensions
                // get their data later through OnInitSuccessful. When it is already running,
                // connected extensions are sent the reloaded containers at the end of this
                // handler.
                if (loginSuccessful)
                {
                    if (ExtensionService == null)
                    {
                        StartWebsocket();
                    }
                    else
                    {
                        loadSsoContainers = true;
                    }

                    // _currentSession was set by the first callback when the login began, so this
                    // finds the session the login was made for.
                    SsoSession session = Sessions.FirstOrDefault(s => s.SessionId != null && s.SessionId == _currentSession);
                    if (session == null) return;

                    // A null offlineConnection means an online login, whose user and database come
                    // from CurrentSession. Otherwise the local database is opened through
                    // LoginLogoutModel, and its session id feeds the OfflineExtensionAgent.
                    if (offlineConnection == null)
                    {
                        session.UserName = CurrentSession.User.UserName;
                        session.DatabaseName = CurrentSession.DatabaseName;

                        session.Agent = new ExtensionAgent
                        {
                            AutofillReason = SsoBaseResource.AutofillReason,
                            TemplateReason = SsoBaseResource.TemplateReason
                        };

                        session.DatabaseLogoutTime = session.Agent.LoadDatabaseLogoutTime();
                    }
                    else
                    {
                        session.SessionId = _currentSession;
                        session.OfflineLoginLogoutModel = LoginLogoutModel.Login(offlineConnection.OdbcConnectionString, offlineConnection.DatabaseDirectory, offlineConnection.User, offlineConnection.UserKeys);
                        session.OfflineSessionId = session.OfflineLoginLogoutModel.SessionId.Id;
                        session.UserName = offlineConnection.User.UserName;
                        session.DatabaseName = offlineConnection.DatabaseName;

                        session.OfflineAgent = new OfflineExtensionAgent(new TelneNia.OmSessionId(session.OfflineSessionId))
                        {
                            AutofillReason = SsoBaseResource.AutofillReason,
                            TemplateReason = SsoBaseResource.TemplateReason
                        };

                        session.DatabaseLogoutTime = session.OfflineAgent.LoadDatabaseLogoutTime();
                    }

                    // Added = false marks the session as not yet handled by code outside this
                    // class that reads the flag.
                    session.ConnectionProfileId = connectionProfileId;
                    session.Added = false;

                    // Monitoring is started only when no SsoService exists; otherwise the running
                    // service is kept and AddLinkedApplicationsToSsoHandler below adds this
                    // session's configurations to it.
                    if (SsoService == null) StartApplicationMonitoring();

                    DebugHelper.AddDebugEntry("New session: " + session.UserName + ", " + session.SessionId + ", " + session.DatabaseName);

                    // Linked applications are registered before containers and templates are
                    // loaded, so window monitoring and the _applications list are ready for the
                    // new session.
                    AddLinkedApplicationsToSsoHandler(session);

                    _containers = LoadSsoContainers();
                    LoadTemplates();

                    if (loadSsoContainers) OnReloadSsoContainers(null);

                    // StartTimer returns early while a timer is already running, so several logins
                    // share one idle-logout timer.
                    StartTimer();
                }
                else
                {
                    // After a failed or cancelled login, sessions that never logged in are
                    // removed, but only when more than one session exists. A single session is
                    // kept so a current session is still there.
                    if (Sessions.Count > 1)
                    {
                        List<SsoSession> notLoggedInSessions = Sessions.Where(i => i.SessionId != null && i.Agent == null && i.OfflineAgent == null).ToList();
                        if (notLoggedInSessions.Count > 0)
                        {
                            foreach (SsoSession session in notLoggedInSessions)
                            {
                                Sessions.Remove(session);
                            }
                        }
                    }
                }

                // Listeners are told about the new state before the window closes, on success and
                // on failure alike.
                OnLoginStatusChanged();
                _loginWindow?.Close();
            })
            {
                WindowStartupLocation = WindowStartupLocation.Manual
            };

            // Prepare is awaited before showing. With startMinimizedToTray the window is built but
            // not shown; a later call then finds it not loaded and shows it.
            await _loginWindow.Prepare();

            if (!startMinimizedToTray)
            {
                ShowWindow(_loginWindow);
            }
        }

        /// <summary>
        /// BeginInvoke queues the work on the UI thread and returns at once. _loginWindow must
        /// already be set by ShowLoginWindow; the null-conditional casts only cover a DataContext
        /// that is not an SsoLoginViewModel.
        /// </summary>
        internal void PerformAutologinIfAvailible()
        {
            Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                ((SsoLoginViewModel) _loginWindow.DataContext)?.CheckAutologin();
                ((SsoLoginViewModel) _loginWindow.DataContext)?.BaseLoginViewModel.SetFocusToFirstField();
            }));
        }

        /// <summary>
        /// Flips the stored SsoFillAutomatically value and saves it: stored true gives
        /// IsAgentActive false, which is written back. When logged in, the restarts follow the new
        /// flag. If inactive, StartWebsocket returns at once and the new SsoService does not
        /// monitor, so both stay idle.
        /// </summary>
        internal bool AutofillActiveChanged()
        {
            IsAgentActive = !CurrentSession.GetSettings<IApplicationSettings>().SsoFillAutomatically;
            CurrentSession.GetSettings<IApplicationSettings>().SsoFillAutomatically = IsAgentActive;
            CurrentSession.SaveSettings();

            if (IsLoggedIn())
            {
                StopWebsocket();
                StartWebsocket();

                StopApplicationMonitoring();
                StartApplicationMonitoring();

                if (IsAgentActive)
                {
                    foreach (SsoSession session in Sessions)
                    {
                        AddLinkedApplicationsToSsoHandler(session);
                    }
                }
            }

            return IsAgentActive;
        }

        /// <summary>
        /// Online sessions are logged out through CurrentSession by their id, offline ones through
        /// their LoginLogoutModel. The session is then removed from Sessions.
        /// </summary>
        internal void Logout(SsoSession session)
        {
            SetCurrentSession(session);
            if (session.Agent != null)
            {
                CurrentSession.Logout(new SessionId(session.SessionId));
            }
            else if (session.OfflineAgent != null)
            {
                session.OfflineLoginLogoutModel?.Logout();
            }

            Sessions.Remove(session);

            DebugHelper.AddDebugEntry("Session removed: " + session.UserName + ", " + session.SessionId + ", " + session.DatabaseName);

            // Removing the last session stops the websocket, monitoring and timer, and creates a
            // fresh empty session so a current session still exists. Otherwise the last remaining
            // session becomes current and extensions are sent the reduced container list.
            if (Sessions.Count == 0)
            {
                StopWebsocket();
                StopApplicationMonitoring();

                GenerateNewSessionId();
                CreateSession();

                StopTimer();
            }
            else
            {
                SetCurrentSession(Sessions.LastOrDefault());
                OnReloadSsoContainers(null);
            }

            OnLoginStatusChanged();
        }

        /// <summary>
        /// One template window is reused while visible. A new one asks the extension for the page
        /// fields through RequestDom; the answer reaches the window through OnParseWebsite.
        /// </summary>
        internal void ShowTemplateWindow()
        {
            if (_templateWindow != null && _templateWindow.IsVisible)
            {
                _templateWindow.Activate();
                return;
            }

            _templateWindow = new SsoTemplateWindow();
            ShowWindow(_templateWindow);
            RequestDom();
        }

        /// <summary>
        /// Asks the extension for the fields of the active page; the answer comes back through OnParseWebsite.
        /// </summary>
        internal void RequestDom()
        {
            ExtensionService?.Send(null, Guid.NewGuid().ToString(), ExtensionMessage.GetDomCommand);
        }

        /// <summary>
        /// Null args, as from option changes, reload without a check. IPC args only need one
        /// session matching either the user name or the database name: with args user "a" and
        /// database "x", a session for "a" on database "y" passes.
        /// </summary>
        internal void OnReloadAllData(IpcEventArgs args)
        {
            if (args != null && !Sessions.Any(i => i.UserName == args.UserName || i.DatabaseName == args.DatabaseName))
                return;

            // Monitoring is rebuilt from scratch, so every session's linked applications are added
            // to the new SsoService again below.
            StopApplicationMonitoring();
            StartApplicationMonitoring();

            foreach (SsoSession session in Sessions)
            {
                AddLinkedApplicationsToSsoHandler(session);
            }

            OnReloadSsoContainers(null);
        }

        /// <summary>
        /// Unlike OnReloadAllData, both user name and database name must match one session. The
        /// stored ids are read by OnSsoServiceRequestConfig and QueryAutofillData; whichever uses
        /// them first clears them.
        /// </summary>
        internal void OnFillApplication(IpcFillEventArgs args)
        {
            if (args == null) return;

            if (Sessions.FirstOrDefault(i => i.UserName == args.UserName && i.DatabaseName == args.DatabaseName) == null)
                return;

            _lastClickedApplicationId = args.ApplicationId;
            _lastClickedContainerId = args.ContainerId;

            if (args.Reload)
            {
                OnReloadAllData(args);
            }
        }

        /// <summary>
        /// An open options window is activated instead of creating a second one. After a save, and
        /// only when logged in, settings are read again and the websocket and monitoring are
        /// restarted so a changed port or autofill flag takes effect.
        /// </summary>
        internal void ShowOptionsWindow()
        {
            if (_optionsWindow != null && _optionsWindow.IsVisible)
            {
                _optionsWindow.Activate();
                return;
            }

            _optionsWindow = new SsoOptionsWindow(optionsSaved =>
            {
                if (!optionsSaved || !IsLoggedIn()) return;

                InitializeSettings();

                StopWebsocket();
                StartWebsocket();

                StopApplicationMonitoring();
                StartApplicationMonitoring();
            });
            ShowWindow(_optionsWindow);
        }

        internal void ShowDatabaseProfileWindow(DatabaseProfileSettings profile, Action<DatabaseProfileSettings, bool> closeAction)
        {
            var window = new SsoDatabaseProfileWindow(profile, closeAction);
            ShowWindow(window);
        }

        internal void ShowConfirmDialog(string title, string message, string optionalCheckboxText, Action<SsoConfirmViewModel, bool> finished)
        {
            var window = new SsoConfirmWindow(title, message, optionalCheckboxText, finished);
            ShowWindow(window, true);
        }

        /// <summary>
        /// Opened modally. The window leaves the chosen binding in its Tag, and this returns it
        /// only when ShowDialog reports true; cancel or a Tag of another type gives null.
        /// </summary>
        internal SelectApplicationBinding ShowSelectApplicationWindow(List<SelectApplicationBinding> applicationBindings)
        {
            _selectApplicationWindow = new SsoSelectApplicationWindow(applicationBindings);
            var result = ShowWindow(_selectApplicationWindow, true);
            if (result.HasValue && result.Value)
            {
                return _selectApplicationWindow.Tag as SelectApplicationBinding;
            }

            return null;
        }

        /// <summary>
        /// The dialog service is disposed once ShowDialog returns.
        /// </summary>
        internal void ShowInfoAbout()
        {
            using (var dialogService = new WpfUiWindowDialogService())
            {
                var viewModel = new InfoAboutViewModel(dialogService.Close, null);
                dialogService.ShowDialog(InfoAboutWindowResource.AboutTitle, viewModel);
            }
        }

        /// <summary>
        /// Loads the icon from the application's pack resource. Any failure is logged and leaves
        /// ApplicationIcon null, which makes ShowTrayNotification fall back to no icon. Taskbar is
        /// set in either case.
        /// </summary>
        public void InitializeTaskbarIcon(TaskbarIcon taskbar)
        {
            try
            {
                Stream iconStream = Application.GetResourceStream(new Uri("pack://application:,,,/PSRClientAgent;component/sso.ico"))?.Stream;
                if (iconStream != null)
                {
                    ApplicationIcon = new Icon(iconStream);
                    iconStream.Dispose();
                }
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Database);
            }

            Taskbar = taskbar;
        }

        /// <summary>
        /// Offers the installed browsers; on confirm the chosen browser is started with a portal
        /// address whose query carries App.Client.TerminalId. It returns without launching when the
        /// executing assembly location yields no directory name.
        /// </summary>
        public void InitBrowserForTerminalServer()
        {
            List<WebBrowserObject> webBrowsers = WebBrowserHelperBase.GetInstalledWebBrowsers();

            SsoSelectBrowserViewModel viewmodel = new SsoSelectBrowserViewModel(webBrowsers, SsoSelectBrowserViewResource.TerminalSelectBrowserTitle,
                             SsoSelectBrowserViewResource.TerminalSelectBrowserText);
            viewmodel.ConfirmAction += () =>
            {
                if (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) == null) return;
                Process.Start(viewmodel.SelectedBrowser.ApplicationPath, $"\"https://www.sso-portal.example?psrterminalid={App.Client.TerminalId}\"");
                viewmodel.CloseAction?.Invoke();
            };

            JalrotorMessageBoxHelper.ShowDialog("", "", viewmodel);
        }

        /// <summary>
        /// Only installed browsers whose BrowserName exactly equals one of the three listed names
        /// are offered. The chosen name picks the matching add-on address from SsoBaseResource. The
        /// dialog closes only after the address opened without an exception; failures are traced
        /// and the dialog stays open.
        /// </summary>
        public void InstallBrowserAddon()
        {
            string[] supportedBrowsers =
            {
                "Microsoft Edge", "Mozilla Firefox", "Google Chrome"
            };

            List<WebBrowserObject> installedWebBrowsers = WebBrowserHelperBase.GetInstalledWebBrowsers();
            List<WebBrowserObject> supportedInstalledWebBrowsers = new List<WebBrowserObject>();
            foreach (WebBrowserObject iwb in installedWebBrowsers)
            {
                if (supportedBrowsers.Contains(iwb.BrowserName))
                {
                    supportedInstalledWebBrowsers.Add(iwb);
                }
            }

            SsoSelectBrowserViewModel viewmodel = new SsoSelectBrowserViewModel(supportedInstalledWebBrowsers,
                SsoSelectBrowserViewResource.AddonSelectBrowserTitle, SsoSelectBrowserViewResource.AddonSelectBrowserText);

            viewmodel.ConfirmAction += () =>
            {
                if (viewmodel.SelectedBrowser == null) return;

                // No case matches a name outside the list, so addonUrl stays empty; the filter
                // above keeps such names out of the picker.
                string addonUrl = "";
                switch (viewmodel.SelectedBrowser.BrowserName)
                {
                    case "Microsoft Edge":
                        addonUrl = SsoBaseResource.EdgeAddonUrl;
                        break;
                    case "Mozilla Firefox":
                        addonUrl = SsoBaseResource.FirefoxAddonUrl;
                        break;
                    case "Google Chrome":
                        addonUrl = SsoBaseResource.ChromeAddonUrl;
                        break;
                }

                try
                {
                    WebBrowserHelperBase.OpenUrlInWebBrowser(addonUrl, viewmodel.SelectedBrowser.BrowserName);
                    viewmodel.CloseAction?.Invoke();
                }
                catch (Exception ex)
                {
                    PsrTrace.ReportMessage(null, "Exception on InstallBrowserAddon", ex);
                }
            };

            JalrotorMessageBoxHelper.ShowDialog("", "", viewmodel);
        }

        /// <summary>
        /// Each call makes a new client id. The adapter resolves a key helper by looking up the
        /// session id in Sessions, giving null for unknown ids. When
        /// CredentialsExchangeController.Instance is null, this returns null instead of a task.
        /// </summary>
        public Task<bool> StartCredentialsExchangeService()
        {
            string clientVersionString = VersionHelper.GetClientVersionString();
            Guid clientId = Guid.NewGuid();

            CredentialExchangeAdapter exchangeAdapter = new CredentialExchangeAdapter(sessionId => Sessions.FirstOrDefault(x => x.SessionId == sessionId)?.KeyHelper);

            CredentialsExchangeController.Initialize(this, exchangeAdapter, clientId, "SSOClient", clientVersionString);
            return CredentialsExchangeController.Instance?.AskOtherClientsForCredentialData();
        }

        /// <summary>
        /// Interval 60000 ms with AutoReset, so TimerOnElapsed runs once a minute on a thread-pool
        /// thread until StopTimer. An enabled timer is left as it is; failures are only traced.
        /// </summary>
        private void StartTimer()
        {
            try
            {
                if (Timer != null && Timer.Enabled) return;

                Timer = new System.Timers.Timer(60000) { AutoReset = true };
                Timer.Elapsed += TimerOnElapsed;
                Timer.Start();
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on StartTimer", ex, PsrTraceCategories.CredentialExchangeService);
            }
        }

        /// <summary>
        /// Only online sessions are checked: an offline-only session yields 0 through the
        /// null-conditional, and 0 means no database logout time, so it is skipped. UI work runs
        /// through the dispatcher because this handler is not on the UI thread.
        /// </summary>
        private void TimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                foreach (SsoSession session in Sessions)
                {
                    int logoutTime = session.Agent?.LoadDatabaseLogoutTime() ?? 0;

                    if (logoutTime == 0) continue;

                    // GetIdleTime is compared directly with the logout time loaded from the
                    // database, so both must use the same unit.
                    if (IdleTimeHelper.GetIdleTime() >= logoutTime)
                    {
                        Application.Current.Dispatcher.Invoke(async () =>
                        {
                            CloseAllWindows();
                            JalrotorMessageBoxHelper.CloseAllDialogs();

                            ((App)Application.Current).ClearLogoutMenuItem(session.DatabaseName);

                            Logout(session);
                            ShowNotification(MainWindowViewResource.DatabaseInactivityMessage);

                            // The login window is shown only when no logged-in session remains
                            // after this logout.
                            if (Sessions.Count(i => i.Agent != null || i.OfflineAgent != null) == 0)
                            {
                                await ShowLoginWindow();
                            }
                        }, System.Windows.Threading.DispatcherPriority.Normal);
                    }
                }

                // The IPC receiver is recreated when missing or disconnected, so IPC recovers
                // within one timer interval.
                if (_receiver == null || !_receiver.IsConnected) StartIpcReceiver();
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on TimerOnElapsed", ex, PsrTraceCategories.CredentialExchangeService);
            }
        }

        /// <summary>
        /// The handler is detached before Stop and Dispose so no new ticks reach it; Timer is set
        /// to null so StartTimer builds a fresh timer next time.
        /// </summary>
        private void StopTimer()
        {
            if (Timer != null)
            {
                Timer.Elapsed -= TimerOnElapsed;
                Timer.Stop();
                Timer.Dispose();
                Timer = null;
            }
        }

        /// <summary>
        /// Settings must not be null here. The same port is used for the websocket and the port
        /// exchange client until WebsocketPortAssigned replaces WebsocketPort. TerminalId is not
        /// read here; ConnectToSsoService sets it.
        /// </summary>
        private void InitializeSettings()
        {
            IApplicationSettings settings = CurrentSession.GetSettings<IApplicationSettings>();

            WebsocketPort = settings.SsoPort;
            PortExchangeServicePort = WebsocketPort;
            IsAgentActive = settings.SsoFillAutomatically;

            IsOnTerminalServer = OperationSystemHelper.IsOnTerminalServer();
        }

        /// <summary>
        /// The terminal id is made once as a GUID in "N" format (32 hex digits without hyphens) and
        /// saved, so later starts reuse it.
        /// </summary>
        private void ConnectToSsoService()
        {
            TerminalId = CurrentSession.GetSettings<IApplicationSettings>().SsoTerminalId;
            if (string.IsNullOrWhiteSpace(TerminalId))
            {
                TerminalId = Guid.NewGuid().ToString("N");
                CurrentSession.GetSettings<IApplicationSettings>().SsoTerminalId = TerminalId;
                SaveSettings();
            }

            // If the port exchange client cannot start, it is set back to null; StartWebsocket
            // then calls ConnectToSsoService again on terminal servers.
            try
            {
                _portExchangeClient = new PortExchangeClient(this, PortExchangeServicePort);
                _portExchangeClient.StartWebsocket();
            }
            catch (Exception e)
            {
                _portExchangeClient = null;
                DebugHelper.AddDebugEntry(e);
            }
        }

        /// <summary>
        /// Nothing starts while autofill is inactive. On a terminal server without a port exchange
        /// client, the client is started instead and the websocket waits for WebsocketPortAssigned.
        /// Once the websocket runs, the port exchange client is disposed, so the next restart on a
        /// terminal server goes through ConnectToSsoService again.
        /// </summary>
        private void StartWebsocket()
        {
            if (!IsAgentActive) return;

            if (IsOnTerminalServer && _portExchangeClient == null)
            {
                ConnectToSsoService();
                return;
            }

            try
            {
                ExtensionService = new ExtensionService(this, TerminalId, WebsocketPort);
                ExtensionService.Start();

                _portExchangeClient?.Dispose();
                _portExchangeClient = null;

                DebugHelper.AddDebugEntry($"Websocket started on port {WebsocketPort}");
            }
            catch (SocketException)
            {
                if (IsOnTerminalServer)
                    ConnectToSsoService();
                else
                    ShowNotification(string.Format(SsoBaseResource.ErrorWebsocketPort, WebsocketPort));
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex);
                if (IsOnTerminalServer)
                    ConnectToSsoService();
            }
        }

        /// <summary>
        /// Clearing _aes along with the service means a restarted websocket needs a new key
        /// exchange through ExchangeKey before encrypted traffic resumes.
        /// </summary>
        internal void StopWebsocket()
        {
            if (ExtensionService == null) return;

            ExtensionService.Stop();
            ExtensionService.Dispose();
            ExtensionService = null;

            _aes = null;
        }

        /// <summary>
        /// SsoService is replaced on every call. When autofill is inactive, the new instance exists
        /// but does not monitor and has no handlers, yet its non-null value still keeps the login
        /// callback from restarting monitoring, and AddLinkedApplicationsToSsoHandler still adds
        /// configurations to it.
        /// </summary>
        private void StartApplicationMonitoring()
        {
            if (SsoService != null)
                StopApplicationMonitoring();

            SsoService = new SsoService();
            if (!IsAgentActive) return;

            SsoService.StartWindowMonitoring();
            SsoService.RequestConfig += OnSsoServiceRequestConfig;

            SsoService.Error += OnSsoServiceError;
            SsoService.Log += OnSsoServiceLog;
        }

        /// <summary>
        /// Called by window monitoring with the configurations that match a window. Returns the
        /// selected SsoConfig with each execute item's ItemValue filled from the chosen container,
        /// or null when nothing matches or the user cancels. Values are written into the config
        /// objects passed in through args.
        /// </summary>
        private SsoConfig OnSsoServiceRequestConfig(object sender, RequestConfigArgs args)
        {
            if (args?.MatchingConfigs == null || args.MatchingConfigs.Count == 0) return null;

            var applicationBindings = new List<SelectApplicationBinding>();
            foreach (SsoConfig config in args.MatchingConfigs)
            {
                // The application is looked up in _applications, which holds the list built by the
                // latest AddLinkedApplicationsToSsoHandler call. Each container of that
                // application gives one binding, so an application with three containers gives
                // three choices.
                SsoDataBinding applicationBinding = _applications.FirstOrDefault(i => i.Data.Id == config.ApplicationId);
                if (applicationBinding != null)
                {
                    foreach (SsoDataBinding binding in GetContainersForApplication(new List<Guid>{applicationBinding.Data.Id}))
                    {
                        applicationBindings.Add(new SelectApplicationBinding(
                            binding.Data,
                            applicationBinding.Data,
                            applicationBinding.DatabaseName,
                            config
                        ));
                    }
                }
            }

            // An application and container last clicked through IPC, if present among the choices,
            // becomes the only choice. The ids are cleared so they apply to this one request.
            if (_lastClickedApplicationId != null && _lastClickedContainerId != null)
            {
                var lastUsedApplication = applicationBindings.FirstOrDefault(x =>
                    x.Application?.Id == _lastClickedApplicationId && x.Container?.Id == _lastClickedContainerId);
                if (lastUsedApplication != null)
                {
                    applicationBindings = new List<SelectApplicationBinding>{lastUsedApplication};
                    _lastClickedApplicationId = null;
                    _lastClickedContainerId = null;
                }
            }

            SelectApplicationBinding selectedApplication = null;
            // With several choices, a remembered choice from AgentRegistryHelper is used before
            // asking. The lock with a second lookup keeps concurrent requests from opening two
            // pickers. Dispatcher.Invoke blocks until the picker closes, holding the lock the
            // whole time.
            if (applicationBindings.Count > 1)
            {
                selectedApplication = AgentRegistryHelper.GetRememberedApplication(applicationBindings);
                if (selectedApplication == null)
                {
                    lock (_applicationSelectLock)
                    {
                        selectedApplication = AgentRegistryHelper.GetRememberedApplication(applicationBindings);
                        if (selectedApplication == null)
                        {
                            selectedApplication = Application.Current.Dispatcher.Invoke(() => ShowSelectApplicationWindow(applicationBindings));
                        }
                    }
                }
            }
            else
            {
                selectedApplication = applicationBindings.FirstOrDefault();
            }


            // The fill time is recorded even when nothing was chosen.
            if (selectedApplication == null)
            {
                _lastApplicationFill = DateTime.UtcNow;
                return null;
            }

            // The container is whatever the chosen binding holds, cast to JalrotorContainer; a
            // container of another type gives null here.
            JalrotorContainer container = selectedApplication.Container as JalrotorContainer;

            foreach (SsoConfigItem configItem in selectedApplication.SsoConfig.Items)
            {
                foreach (SsoExecuteItem executeItem in configItem.ExecuteItems)
                {
                    // Sleep, click and check items carry no value, so they are left unchanged.
                    if (executeItem.ExecuteType == SsoExecuteItemType.SsoExecuteItemTypeSleep || executeItem.ExecuteType == SsoExecuteItemType.SsoExecuteItemTypeClick || executeItem.ExecuteType == SsoExecuteItemType.SsoExecuteItemCheck)
                        continue;

                    // Here ItemValue first holds the name of a container item and is replaced by
                    // its value. A missing item or a decryption failure leaves an empty string. An
                    // encrypted OTP item holds the secret, which is turned into the current
                    // one-time code.
                    if (executeItem.ExecuteType == SsoExecuteItemType.SsoExecuteItemTypeContainerItemName)
                    {
                        JalrotorContainerItem item = container.Items.FirstOrDefault(i => i.Name == executeItem.ItemValue);
                        if (item == null)
                        {
                            executeItem.ItemValue = string.Empty;
                            continue;
                        }

                        try
                        {
                            if (item.IsEncrypted())
                            {
                                executeItem.ItemValue = item.Decrypt(selectedApplication.SessionId, string.Format(SsoBaseResource.SsoApplicationReason, selectedApplication.ApplicationName));

                                if (item.ContainerItemType == JalrotorContainerItemType.ContainerItemOtp)
                                {
                                    Tuple<string, long> otp = GoogleAuth.GetOneTimePasswordWithSecretString(executeItem.ItemValue.RemoveWhitespace(true));
                                    executeItem.ItemValue = otp.Item1;
                                }
                            }
                            else
                            {
                                executeItem.ItemValue = item.GetValueAsString();
                            }
                        }
                        catch (Exception ex)
                        {
                            PsrTrace.ReportMessage(null, "Exception on Decrypt Item Value", ex);
                            executeItem.ItemValue = string.Empty;
                        }

                        continue;
                    }

                    // Password, password memo and OTP items are decrypted by the agent of the
                    // session that owns the selected binding. Only that session is used; the break
                    // after it ends the loop.
                    if (executeItem.ItemType == JalrotorContainerItemType.ContainerItemPassword
                        || executeItem.ItemType == JalrotorContainerItemType.ContainerItemPasswordMemo
                        || executeItem.ItemType == JalrotorContainerItemType.ContainerItemOtp)
                    {
                        try
                        {
                            foreach (SsoSession session in Sessions)
                            {
                                if (session.SessionId != selectedApplication.SessionId.Id)
                                {
                                    continue;
                                }

                                if (executeItem.ItemType == JalrotorContainerItemType.ContainerItemOtp)
                                {
                                    JalrotorContainerItem item = container?.Items.FirstOrDefault(x => x.ContainerItemType == JalrotorContainerItemType.ContainerItemOtp);
                                    string value = null;
                                    if (session.Agent != null)
                                    {
                                        value = item?.Decrypt(selectedApplication.SessionId, string.Format(SsoBaseResource.SsoApplicationReason, selectedApplication.ApplicationName));
                                    }
                                    else if (session.OfflineAgent != null)
                                    {
                                        OmContainerItem omContainerItem = item?.Convert();
                                        if (omContainerItem != null)
                                        {
                                            value = omContainerItem.Decrypt(session.OfflineAgent.SessionId, string.Format(SsoBaseResource.SsoApplicationReason, selectedApplication.ApplicationName));
                                        }
                                    }

                                    // An empty secret or no generated code leaves the item's
                                    // ItemValue as it was instead of clearing it.
                                    if (string.IsNullOrWhiteSpace(value)) break;

                                    Tuple<string, long> otp = GoogleAuth.GetOneTimePasswordWithSecretString(value.RemoveWhitespace(true));
                                    if (otp == null) break;

                                    executeItem.ItemValue = otp.Item1;
                                }
                                else
                                {
                                    JalrotorContainerItem item = container?.Items.FirstOrDefault(x => x.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword  || x.ContainerItemType == JalrotorContainerItemType.ContainerItemPasswordMemo);
                                    string value = string.Empty;

                                    if (session.Agent != null)
                                    {
                                        value = item?.Decrypt(selectedApplication.SessionId, string.Format(SsoBaseResource.SsoApplicationReason, selectedApplication.ApplicationName));
                                    }

                                    // When a session has both agents, the offline decryption
                                    // overwrites the online result.
                                    if (session.OfflineAgent != null)
                                    {
                                        OmContainerItem omContainerItem = item?.Convert();
                                        if (omContainerItem != null)
                                        {
                                            value = omContainerItem.Decrypt(session.OfflineAgent.SessionId, string.Format(SsoBaseResource.SsoApplicationReason, selectedApplication.ApplicationName));
                                        }
                                    }

                                    executeItem.ItemValue = value;
                                }

                                break;
                            }
                        }
                        catch (Exception ex)
                        {
                            PsrTrace.ReportMessage(null, "Exception on Decrypt Item Value", ex);
                            executeItem.ItemValue = string.Empty;
                        }

                        continue;
                    }

                    // Any other item type takes the value of the first container item of the same
                    // type, as a string.
                    executeItem.ItemValue = container?.Items.FirstOrDefault(i => i.ContainerItemType == executeItem.ItemType).GetValueAsString();
                }
            }

            _lastApplicationFill = DateTime.UtcNow;

            return selectedApplication.SsoConfig;
        }

        private void OnSsoServiceError(object sender, Exception ex)
        {
            DebugHelper.AddDebugEntry(ex);
        }

        private void OnSsoServiceLog(object sender, string logMessage)
        {
            DebugHelper.AddDebugEntry(logMessage);
        }

        /// <summary>
        /// Collects containers for the given applications from every session and both agent kinds,
        /// converting offline containers to the online type. Duplicates by container id are reduced
        /// to the first found: a container in two sessions keeps the binding of the session earlier
        /// in Sessions.
        /// </summary>
        private List<SsoDataBinding> GetContainersForApplication(List<Guid> applicationIds)
        {
            List<SsoDataBinding> containers = new List<SsoDataBinding>();
            foreach (SsoSession session in Sessions)
            {
                foreach (Guid applicationId in applicationIds)
                {
                    if (session.Agent != null)
                    {
                        List<JalrotorContainer> loadedContainers = session.Agent.LoadContainers(applicationId);
                        if (loadedContainers != null && loadedContainers.Count > 0)
                        {
                            containers.AddRange(loadedContainers.Select(container => new SsoDataBinding(container, session.DatabaseName)));
                        }
                    }

                    if (session.OfflineAgent != null)
                    {
                        List<OmContainer> loadedContainers = session.OfflineAgent.LoadContainers(applicationId);
                        if (loadedContainers != null && loadedContainers.Count > 0)
                        {
                            containers.AddRange(loadedContainers.Select(container => new SsoDataBinding(OfflineToOnlineConverters.ConvertOfflineContainer(container), session.DatabaseName)));
                        }
                    }
                }
            }

            return containers
                .GroupBy(i => i.Data.Id)
                .Select(i => i.FirstOrDefault())
                .ToList();
        }

        /// <summary>
        /// The loop runs backward because closing a window removes it from
        /// Application.Current.Windows. It stops before index 0, so the window at index 0 is not
        /// closed. Only DXWindow instances are closed.
        /// </summary>
        private void CloseAllWindows()
        {
            try
            {
                for (int index = Application.Current.Windows.Count - 1; index > 0; --index)
                {
                    if (!(Application.Current.Windows[index] is DevExpress.Xpf.Core.DXWindow window)) continue;

                    window.Close();
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on CloseAllWindows", ex, PsrTraceCategories.Database);
            }
        }

        /// <summary>
        /// Handlers are detached before stopping and disposing, so the old service can no longer
        /// call into this class.
        /// </summary>
        private void StopApplicationMonitoring()
        {
            if (SsoService == null)
                return;

            SsoService.Error -= OnSsoServiceError;
            SsoService.Log -= OnSsoServiceLog;
            SsoService.RequestConfig -= OnSsoServiceRequestConfig;

            SsoService.StopWindowMonitoring();
            SsoService.Dispose();
            SsoService = null;
        }

        /// <summary>
        /// Logged in means at least one session has an online or offline agent; empty sessions do
        /// not count.
        /// </summary>
        public bool IsLoggedIn()
        {
            if (Sessions == null || Sessions.Count == 0) return false;

            if (Sessions.Count > 0)
            {
                return Sessions.Any(s => s.Agent != null || s.OfflineAgent != null);
            }

            return false;
        }

        private void ExchangeKey(Guid id, string messageId, SsoExtensionSettings extension, bool templatesAdded = false)
        {
            // JalrotorRsa gets the stored PublicKeyXml as bytes, base64-encodes them, and turns that
            // text back into bytes. Both ends must agree on this encoding.
            var rsaCrypto = new JalrotorRsa
            {
                PublicKey = Convert.ToBase64String(extension.PublicKeyXml.GetBytes()).GetBytes()
            };

            // C# evaluates the left operand first, so GenerateAesKey replaces _aes before _aes.Iv
            // is read, and key and IV belong together. The data is
            // "base64(RSA(key));base64(RSA(iv))". SetAes gives this socket the new AES instance
            // before the init command is sent.
            var data = Convert.ToBase64String(rsaCrypto.Encrypt(GenerateAesKey())) + ";" + Convert.ToBase64String(rsaCrypto.Encrypt(_aes.Iv));
            ExtensionService.SetAes(id, _aes);
            ExtensionService.Send(id, messageId, "InitExtensionCommand", new InitExtensionCommand { Data = data, TemplatesUpdated = templatesAdded });
        }

        /// <summary>
        /// Fills _applications with the linked applications of the given session, or of its offline
        /// agent when both exist. Each SSO-type application adds its SsoConfig to SsoService, with
        /// ApplicationId set so OnSsoServiceRequestConfig can find the application again. Settings
        /// that fail to parse are logged and skipped.
        /// </summary>
        private void AddLinkedApplicationsToSsoHandler(SsoSession session)
        {
            if (_applicationList == null)
                _applicationList = new List<Tuple<string, Guid>>();

            if (_applications == null)
                _applications = new List<SsoDataBinding>();

            if (session.Agent != null)
            {

                _applications = session.Agent.GetLinkedApplications()
                    .Select(i => new SsoDataBinding(i, session.DatabaseName)).ToList();
            }

            if (session.OfflineAgent != null)
            {

                _applications = session.OfflineAgent.GetLinkedApplications()
                    .Select(OfflineToOnlineConverters.ConvertOfflineApplication).ToList()
                    .Select(i => new SsoDataBinding(i, session.DatabaseName)).ToList();
            }

            if (_applications == null) return;

            // Only applications of the SSO type feed window monitoring; web applications are
            // served to browser extensions through containers and templates instead.
            foreach (JalrotorApplication application in _applications.Select(i => i.Data as JalrotorApplication).Where(d => d.ApplicationType == JalrotorApplicationType.MtoApplicationSso))
            {
                SsoConfig config;

                try
                {
                    config = application.GetSettings<SsoConfig>();
                    config.ApplicationId = application.Id;

                    SsoService.AddConfig(config);

                    DebugHelper.AddDebugEntry("New linked application " + application.DataName() + " from database " + session.DatabaseName);
                }
                catch (Exception ex)
                {
                    config = null;
                    DebugHelper.AddDebugEntry(ex);
                }

                if (config != null)
                {
                    // Window hash and application id pairs are collected without duplicates;
                    // configuration items with non-User32Window windows are skipped.
                    foreach (SsoConfigItem configItem in config.Items)
                    {
                        if (!(configItem.Window is User32Window window)) continue;

                        if (!_applicationList.Any(i => i.Item1 == window.WindowHash && i.Item2 == application.Id))
                        {
                            _applicationList.Add(new Tuple<string, Guid>(window.WindowHash, application.Id));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh session key from a new 32-byte random salt through JalrotorPbkdf2, with the
        /// arguments shown. Each call gives a different key.
        /// </summary>
        private byte[] GenerateAesKey()
        {
            var salt = new byte[32];

            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }

            byte[] key;

            using (var pbkdf2 = new JalrotorPbkdf2(salt, 1000, 16, 32))
            {
                key = pbkdf2.Key;
            }

            _aes = new JalrotorAes(key);

            return key;
        }

        /// <summary>
        /// Places the window topmost in the bottom-right corner of the work area, using its Width
        /// and Height. Modal windows return the ShowDialog result; modeless ones return null at
        /// once.
        /// </summary>
        private bool? ShowWindow(Window window, bool dialog = false)
        {
            window.Topmost = true;

            Rect workingArea = SystemParameters.WorkArea;

            window.Left = workingArea.Right - window.Width;
            window.Top = workingArea.Bottom - window.Height;

            if (dialog)
            {
                return window.ShowDialog();
            }

            window.Show();
            return null;
        }

        /// <summary>
        /// The container's database is found from the cached _containers, then the online session
        /// for that database. The session is chosen before any override below, so it follows the
        /// requested container's database. When no online session answers, each offline agent is
        /// tried and the first non-null answer wins.
        /// </summary>
        private AutofillCommand QueryAutofillData(Guid id, AutofillCommand command)
        {
            IEnumerable<SsoSession> sessions = Sessions.Where(connection => connection.Agent != null);
            ExtensionContainer matchingContainer = _containers.FirstOrDefault(c => c.ContainerId == command.ContainerId);
            SsoSession session = sessions.FirstOrDefault(s => s.DatabaseName == matchingContainer.DatabaseName);
            // An IPC click on a web application redirects the fill to the clicked container and
            // clears the ids: a request for container C1 after a click on C2 fills C2.
            if (_lastClickedContainerId != null && _lastClickedApplicationId != null)
            {
                if (_applications.FirstOrDefault(a => a.Data.Id == _lastClickedApplicationId.Value)?.Data is JalrotorApplication application
                    && application.ApplicationType == JalrotorApplicationType.MtoApplicationWeb)
                {
                    command.ContainerId = _lastClickedContainerId.Value;
                    _lastClickedApplicationId = null;
                    _lastClickedContainerId = null;
                }
            }

            AutofillCommand result = session?.Agent?.QueryAutofillData(command.ContainerId, command);
            if (result == null)
            {
                result = Sessions?.Where(connection => connection.OfflineAgent != null)
                    .Select(connection => connection.OfflineAgent.QueryAutofillData(id, command))
                    .FirstOrDefault(autofillData => autofillData != null);
            }

            if (result == null)
            {
                PsrTrace.ReportMessage(null, "Could not query data for clicked container", escalationLevel: EscalationLevels.WarningMessage);
            }

            return result;
        }

        /// <summary>
        /// IPC refresh and fill messages are routed to OnReloadAllData and OnFillApplication. A
        /// receiver that fails to host is still kept, and TimerOnElapsed retries once it reports
        /// not connected.
        /// </summary>
        private void StartIpcReceiver()
        {
            _receiver = new IpcReceiver
            {
                RefreshData = OnReloadAllData,
                FillApplication = OnFillApplication
            };

            if (_receiver.ServiceOn())
            {
                DebugHelper.AddDebugEntry("Hosting IPC service successful");
            }
            else
            {
                DebugHelper.AddDebugEntry(_receiver.Error);
            }
        }

        /// <summary>
        /// Looks for a web template whose FillScript URL equals the given URL, ignoring case, and
        /// which the session's online agent can still load. A template whose settings fail to parse
        /// is logged and skipped.
        /// </summary>
        private JalrotorApplication GetTemplateForUrl(string url)
        {
            foreach (SsoSession session in Sessions)
            {
                foreach (var template in session.Templates.Where(a => a.ApplicationType == JalrotorApplicationType.MtoApplicationWeb))
                {
                    try
                    {
                        FillScript settings = template.GetSettings<FillScript>();
                        if (settings?.Url != null && settings.Url.Equals(url, StringComparison.OrdinalIgnoreCase)
                            && session.Agent.GetApplication(template.Id) != null)
                        {
                            return template;
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.AddDebugEntry(ex);
                    }
                }
            }

            return null;
        }

        private void CheckStartArgs(string[] args)
        {
            try
            {
                foreach (string arg in args)
                {
                    // Compared after ToLower, so "/IgnoreAutoLogin" and "-ignoreautologin" both
                    // set the flag.
                    if (arg.ToLower() == "/ignoreautologin" || arg.ToLower() == "-ignoreautologin")
                    {
                        IgnoreAutoLogin = true;
                    }
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Exception on CheckStartArgs", ex, PsrTraceCategories.Database);
            }
        }

        /// <summary>
        /// Saves templates sent by an extension and reports whether at least one was saved;
        /// ExchangeKey passes that on as TemplatesUpdated. Empty or null input returns false.
        /// </summary>
        private bool SaveLocalStorageTemplates(Guid id, List<FillScript> templates)
        {
            if (templates == null || templates.Count == 0) return false;

            bool anySaved = false;

            foreach (FillScript template in templates)
            {
                try
                {
                    // OnSaveTemplate is called before the || test, so every template is still
                    // tried after one has succeeded.
                    anySaved = OnSaveTemplate(id, template) || anySaved;
                }
                catch (Exception ex)
                {
                    DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Database);
                }
            }

            return anySaved;
        }

        private AgentSession AgentSessionFromSession(SsoSession session)
        {
            return new AgentSession
            {
                SessionId = session.SessionId,
                DatabaseName = session.DatabaseName,
                UserName = session.UserName
            };
        }

        /// <summary>
        /// Returns null when the file version attribute is missing or its text does not parse as a
        /// Version.
        /// </summary>
        private Version GetAssemblyVersion()
        {
            Version assemblyFileVersion = null;

            var attribute = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyFileVersionAttribute), true)
                .FirstOrDefault() as AssemblyFileVersionAttribute;
            if (attribute != null)
            {
                Version.TryParse(attribute.Version, out assemblyFileVersion);
            }

            return assemblyFileVersion;
        }

        /// <summary>
        /// Shared by the UI, timer and socket callbacks; the order of entries decides which session
        /// wins in the FirstOrDefault and GroupBy lookups.
        /// </summary>
        public List<SsoSession> Sessions { get; }
        public ExtensionService ExtensionService { get; private set; }
        public INotificationService NotificationService { get; set; }
        public Icon ApplicationIcon { get; private set; }
        public TaskbarIcon Taskbar { get; private set; }
        /// <summary>
        /// Replaced by StartApplicationMonitoring and set to null by StopApplicationMonitoring; a
        /// non-null value does not mean window monitoring is running.
        /// </summary>
        public SsoService SsoService { get; set; }
        /// <summary>
        /// Starts as the configured port and is replaced by WebsocketPortAssigned on terminal
        /// servers.
        /// </summary>
        public int WebsocketPort { get; private set; }
        public int PortExchangeServicePort { get; private set; }
        public string TerminalId { get; private set; }
        public bool IsOnTerminalServer { get; private set; }
        public bool IsAgentActive { get; private set; }
        public bool Debug => CurrentSession.Debug;
        public bool IgnoreAutoLogin { get; private set; }
        private System.Timers.Timer Timer { get; set; }
        public bool AutoLoginCheckIncomming { get; set; } = true;

        private SsoLoginWindow _loginWindow;
        private SsoTemplateWindow _templateWindow;
        private SsoOptionsWindow _optionsWindow;
        private SsoSelectApplicationWindow _selectApplicationWindow;
        private SsoInitWindow _initWindow;

        /// <summary>
        /// Set to UtcNow when a configuration request ends, with or without a selection.
        /// </summary>
        private DateTime? _lastApplicationFill;

        private List<SsoDataBinding> _applications;
        /// <summary>
        /// Extension ids the user rejected; kept only in memory, so the rejection lasts until the
        /// process ends.
        /// </summary>
        private readonly List<string> _untrustedExtensions = new List<string>();

        /// <summary>
        /// Key of the most recent exchange; StopWebsocket clears it.
        /// </summary>
        private JalrotorAes _aes;
        /// <summary>
        /// Id string of the current session, set by GenerateNewSessionId, UseNewSessionId,
        /// SetCurrentSession and the login window.
        /// </summary>
        private string _currentSession;

        private List<Tuple<string, Guid>> _applicationList;

        private readonly object _applicationSelectLock = new object();

        /// <summary>
        /// Pairs of extension id and whether the connect notification has been shown for it.
        /// </summary>
        private readonly List<Tuple<string, bool>> _connectedIeExtensions;

        /// <summary>
        /// Set by OnFillApplication; read and cleared by OnSsoServiceRequestConfig and
        /// QueryAutofillData.
        /// </summary>
        private Guid? _lastClickedApplicationId;
        private Guid? _lastClickedContainerId;
        private PortExchangeClient _portExchangeClient;
        /// <summary>
        /// Containers last sent to extensions; QueryAutofillData uses them to map a container id to
        /// its database.
        /// </summary>
        private List<ExtensionContainer> _containers;

        private IpcReceiver _receiver;
        public event EventHandler LoginStatusChanged;

        protected virtual void OnLoginStatusChanged()
        {
            LoginStatusChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Handles an extension's hello. Rejected ids are ignored. An unknown extension that sends
        /// a public key is shown to the user; acceptance stores it and exchanges a key, rejection
        /// records it and sends an empty ConnectionChangedCommand. A known extension without a
        /// stored key, or an unknown one without a key, is told to generate one.
        /// </summary>
        public void OnInitExtension(Guid id, InitExtensionCommand command)
        {
            if (_untrustedExtensions.Contains(command.Id)) return;

            // Extensions from this browser name are tracked with a false flag so OnInitSuccessful
            // shows the connect notification once per id.
            if (command.Browser == "Internet Explorer" && _connectedIeExtensions.All(i => i.Item1 != command.Id))
            {
                _connectedIeExtensions.Add(new Tuple<string, bool>(command.Id, false));
            }

            var extensions = SsoExtensionSettings.GetTrustedExtensions() ?? new List<SsoExtensionSettings>();
            var matchingExtension = extensions.FirstOrDefault(e => e.ExtensionId == command.Id);

            if (matchingExtension == null && command.PublicKey != null)
            {
                // While an approval window is open, init requests from every other extension are
                // dropped until it closes.
                if (_initWindow != null) return;

                var finishedAction = new Action<bool>(result =>
                {
                    if (result)
                    {
                        matchingExtension = new SsoExtensionSettings(command.Id, command.PublicKey, command.Browser);

                        extensions.Add(matchingExtension);
                        SsoExtensionSettings.SaveTrustedExtension(matchingExtension);

                        ExchangeKey(id, command.MessageId, matchingExtension);
                    }
                    else
                    {
                        _untrustedExtensions.Add(command.Id);
                        ExtensionService.Send(id, command.MessageId, "ConnectionChangedCommand", null);
                    }
                    _initWindow?.Close();
                    _initWindow = null;
                });

                // Invoke returns once the window is shown; the user's answer arrives later through
                // finishedAction.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    _initWindow = new SsoInitWindow(command, finishedAction)
                    {
                        WindowStartupLocation = WindowStartupLocation.Manual,
                        Topmost = true

                    };
                    ShowWindow(_initWindow);
                });

                return;
            }

            // A stored entry without a key is removed from the saved list before a new key is
            // requested.
            if (string.IsNullOrWhiteSpace(matchingExtension?.PublicKeyXml))
            {
                if (matchingExtension != null)
                {
                    extensions.Remove(matchingExtension);
                    SsoExtensionSettings.RemoveTrustedExtension(matchingExtension.ExtensionId);
                }

                ExtensionService.Send(id, command.MessageId, "GenerateKeyCommand", null);
                return;
            }

            // Templates sent with the init are saved first, so the key exchange can report whether
            // any were added.
            ExchangeKey(id, command.MessageId, matchingExtension, SaveLocalStorageTemplates(id, command.Templates));
        }

        /// <summary>
        /// Ids not in the tracking list get the connect notification on every init; tracked ids get
        /// it once until ConnectionClosed clears the list. The extension is then sent the cached
        /// containers, all sessions' templates, the sharing option and the agent version.
        /// </summary>
        public void OnInitSuccessful(Guid id, InitExtensionCommand command)
        {
            Tuple<string, bool> webExtension = _connectedIeExtensions.FirstOrDefault(i => i.Item1 == command.Id);
            if (webExtension == null || !webExtension.Item2)
            {
                ShowNotification(SsoBaseResource.NotificationSocketConnected);

                if (webExtension != null)
                {
                    int index = this._connectedIeExtensions.IndexOf(webExtension);
                    this._connectedIeExtensions[index] = new Tuple<string, bool>(command.Id, true);
                }
            }

            // Adding templates is offered when any online session's user may share web templates.
            bool templateOption = Sessions.Any(s => s.Agent?.UserCanShareWebTemplates() ?? false);

            List<JalrotorApplication> templates = Sessions
                .Where(i => i.Templates != null)
                .SelectMany(i => i.Templates)
                .ToList();

            ConnectionChangedCommand connectionChangedCommand = new ConnectionChangedCommand
            {
                SsoContainer = _containers?.ToArray(),
                Templates = TemplatesHelper.ApplicationsToFillScript(templates).ToArray(),
                OptionCanAddTemplate = templateOption,
                AgentSessions = Sessions.Select(AgentSessionFromSession).ToArray(),
                AgentVersion = GetAssemblyVersion()
            };

            ExtensionService.Send(id, command.MessageId, "ConnectionChangedCommand", connectionChangedCommand, true);
        }

        /// <summary>
        /// Seal failures produce a specific notification, and other JalrotorException texts are
        /// shown to the user; other exception types propagate. Nothing is sent when no data was
        /// found.
        /// </summary>
        public void OnAutofillRequest(Guid id, AutofillCommand command)
        {
            AutofillCommand result = null;

            try
            {
                result = QueryAutofillData(command.ContainerId, command);
            }
            catch (JalrotorException ex)
            {
                if (ex.ExceptionCode == JalrotorExceptionCode.MtoSealFailed)
                {
                    DebugHelper.AddDebugEntry(String.Format("At least one secret of password {0} is sealed and not broken", id));
                    ShowNotification(SsoBaseResource.PasswordFieldSealed);
                }
                else
                {
                    string exceptionText = ExceptionHelper.GetExceptionText(ex);
                    ShowNotification(exceptionText);
                    DebugHelper.AddDebugEntry(ex);
                }
            }

            if (result == null) return;

            ExtensionService.Send(id, command.MessageId, "AutofillCommand", result, true);
        }

        public void OnStatusChanged(Guid id, bool connected)
        {
        }

        /// <summary>
        /// Does nothing, not even refreshing caches, while no websocket runs. A null id sends the
        /// reloaded state to every connected socket, as after login, logout or IPC reload;
        /// otherwise only to the given socket.
        /// </summary>
        public void OnReloadSsoContainers(Guid? id, ExtensionCommandBase command = null)
        {
            if (ExtensionService == null) return;

            _containers = LoadSsoContainers();
            LoadTemplates();

            bool templateOption = Sessions.Any(s => s.Agent?.UserCanShareWebTemplates() ?? false);

            List<JalrotorApplication> templates = Sessions
                .Where(i => i.Templates != null)
                .SelectMany(i => i.Templates)
                .ToList();

            ConnectionChangedCommand connectionChangedCommand = new ConnectionChangedCommand
            {
                SsoContainer = _containers?.ToArray(),
                Templates = TemplatesHelper.ApplicationsToFillScript(templates).ToArray(),
                OptionCanAddTemplate = templateOption,
                AgentSessions = Sessions.Select(AgentSessionFromSession).ToArray(),
                AgentVersion = GetAssemblyVersion()
            };

            if (!id.HasValue)
            {
                foreach (Guid socketId in ExtensionService.SocketIds)
                {
                    ExtensionService.Send(socketId, command?.MessageId, "ReloadSsoContainersCommand", connectionChangedCommand, true);
                }
            }
            else
            {
                ExtensionService.Send(id, command?.MessageId, "ReloadSsoContainersCommand", connectionChangedCommand, true);
            }
        }

        /// <summary>
        /// The website is passed to the template window on the UI thread; it is dropped when no
        /// template window exists.
        /// </summary>
        public void OnParseWebsite(Guid id, WebSite website)
        {
            Application.Current.Dispatcher.Invoke(() => _templateWindow?.OnDomResultReceived(website));
        }

        /// <summary>
        /// Templates arrives as a raw JSON value and is parsed into FillTemplate[] through its
        /// string form. A new URL is added as a template in every session whose user may share
        /// templates. An existing one gets new settings and is updated in each such session that
        /// holds it. Returns true when any session saved.
        /// </summary>
        public bool OnSaveTemplate(Guid id, FillScript script)
        {
            if (script == null) return false;

            bool result = false;
            try
            {
                script.Templates = JsonSerializer.DeserializeObject<FillTemplate[]>(script.Templates.ToString());
                JalrotorApplication existingApplication = GetTemplateForUrl(script?.Url);
                if (existingApplication == null)
                {
                    List<JalrotorApplication> newModels = TemplatesHelper.FillScriptToApplications(new List<FillScript> { script });
                    foreach (SsoSession session in Sessions)
                    {
                        if (!(session.Agent?.UserCanShareWebTemplates() ?? false))
                        {
                            DebugHelper.AddDebugEntry("Could not save web application for " + script.Url + " (Database: " + session.DatabaseName + ": insufficient user right");
                            continue;
                        }

                        JalrotorApplication savedApplication = session.Agent?.AddTemplate(newModels.FirstOrDefault());
                        session.Templates.Add(savedApplication);

                        result = true;
                    }

                    return result;
                }

                existingApplication.SetSettings(script);

                foreach (SsoSession session in Sessions)
                {
                    if (!(session.Agent?.UserCanShareWebTemplates() ?? false))
                    {
                        DebugHelper.AddDebugEntry("Could not save web application for " + script.Url + " (Database: " + session.DatabaseName + ": insufficient user right");
                        continue;
                    }

                    // Double negation: true when this session's templates contain the existing
                    // application's id.
                    if (!session.Templates.All(i => i.Id != existingApplication.Id))
                    {
                        session.Agent.UpdateTemplate(existingApplication);
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.AddDebugEntry(ex);
            }

            return result;
        }

        /// <summary>
        /// Tries each session in turn for the container and item type named in the command, and
        /// copies a non-empty value to the clipboard on the UI thread. When several sessions hold
        /// the container, each copies in turn and the last copy stays.
        /// </summary>
        public void OnCopyToClipboard(Guid id, CopyToClipboardCommand command)
        {
            foreach (SsoSession session in Sessions)
            {
                try
                {
                    JalrotorContainer container = null;
                    if (session.Agent != null)
                    {
                        container = session.Agent.GetContainer(command.ContainerId);
                    }

                    if (session.OfflineAgent != null)
                    {
                        OmContainer offlineContainer = session.OfflineAgent.GetContainer(command.ContainerId);
                        container = OfflineToOnlineConverters.ConvertOfflineContainer(offlineContainer);
                    }

                    // The item type arrives as text and is compared with the enum name.
                    var item = container?.Items.FirstOrDefault(i => i.ContainerItemType.ToString() == command.ContainerItemType);
                    if (item == null)
                    {
                        // Without a password memo item, a password memo request copies the memo item
                        if (command.ContainerItemType == JalrotorContainerItemType.ContainerItemPasswordMemo.ToString())
                        {
                            item = container?.Items.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemMemo);
                        }

                        if (item == null)
                        {
                            continue;
                        }
                    }

                    string value = null;
                    if (session.Agent != null)
                    {
                        if (session.Agent.IsProtected(item))
                        {
                            ShowNotification(SsoBaseResource.PasswordFieldProtectedCopy);
                            // Returning here ends the whole request, so the remaining sessions are
                            // not tried.
                            return;
                        }

                        // CheckSeal can throw a JalrotorException for sealed containers; the catch
                        // below shows the sealed-copy notice for it.
                        session.Agent.CheckSeal(container);
                        value = item.IsPasswordItem() ? session.Agent.DecryptPasswordItemValue(item, SsoBaseResource.CopyClipboardReason) : item.GetValueAsString();
                    }

                    if (session.OfflineAgent != null)
                    {
                        OmContainerItem offlineItem = item.Convert();
                        if (session.OfflineAgent.IsProtected(offlineItem))
                        {
                            ShowNotification(SsoBaseResource.PasswordFieldProtectedCopy);
                            return;
                        }

                        value = offlineItem.IsPasswordItem() ? session.OfflineAgent.DecryptPasswordItemValue(offlineItem, SsoBaseResource.CopyClipboardReason) : item.GetValueAsString();
                    }

                    // An empty value skips the copy without a notice, and the loop goes on to the
                    // next session.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        bool bypass = true;
                        if (session.Agent != null)
                        {
                            bypass = session.Agent.BypassWindowsClipboardHistory();
                        }

                        if (session.OfflineAgent != null)
                        {
                            bypass = session.OfflineAgent.BypassWindowsClipboardHistory();
                        }
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            ClipboardHelper.CopyToClipboard(value, bypass);

                            string itemTypeName = null;
                            if (session.Agent != null)
                            {
                                itemTypeName = session.Agent.GetContainerItemTypeResource(item.ContainerItemType.ToString());
                            }

                            if (session.OfflineAgent != null)
                            {
                                itemTypeName = session.OfflineAgent.GetContainerItemTypeResource(item.ContainerItemType.ToString());
                            }

                            // The duration comes from the agent that starts the clear-clipboard
                            // timer; 0 is kept when neither agent is set.
                            int duration = 0;
                            if (session.Agent != null)
                            {
                                duration = session.Agent.StartClearClipboardTimer();
                            }

                            if (session.OfflineAgent != null)
                            {
                                duration = session.OfflineAgent.StartClearClipboardTimer();
                            }

                            string notification = duration == 0 ?
                                                string.Format(SsoBaseResource.CopyClipboardNotificationDuration, container.DataName(), itemTypeName, duration) :
                                                string.Format(SsoBaseResource.CopyToClipboardNotification, container.DataName(), itemTypeName);

                            ShowNotification(notification);
                        });
                    }
                }
                catch (JalrotorException ex)
                {
                    if (ex.ExceptionCode == JalrotorExceptionCode.MtoSealFailed)
                    {
                        ShowNotification(SsoBaseResource.PasswordFieldSealedCopy);
                    }

                    DebugHelper.AddDebugEntry(ex);
                }
                catch (Exception ex)
                {
                    DebugHelper.AddDebugEntry(ex);
                }
            }
        }

        /// <summary>
        /// Only online sessions are searched. A template matches when its FillScript URL equals
        /// ApplicationKey exactly, case included, unlike the case-insensitive GetTemplateForUrl.
        /// Templates whose settings fail to parse count as no match.
        /// </summary>
        public void OnDeleteTemplateCommand(Guid id, DeleteTemplateCommand command)
        {
            try
            {
                List<SsoSession> sessions = Sessions.Where(connection => connection.Agent != null).ToList();

                foreach (SsoSession session in sessions)
                {
                    JalrotorApplication template = session.Templates.FirstOrDefault(a =>
                    {
                        try
                        {
                            return a.GetSettings<FillScript>().Url == command.ApplicationKey;
                        }
                        catch (Exception ex)
                        {
                            PsrTrace.ReportMessage(null, "Could not load settings for application", ex);
                            return false;
                        }
                    });

                    if (template != null)
                    {
                        int index = session.Templates.IndexOf(template);
                        if (index > -1)
                        {
                            // The template is removed from the cached list before the agent
                            // deletes it, so a failed delete leaves it out of the cache until the
                            // next LoadTemplates.
                            session.Templates.RemoveAt(index);
                            session.Agent.DeleteApplication(template);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "Could not delete application", ex);
            }
        }

        public void ConnectionClosed()
        {
            // Clearing the tracking makes the next init of any extension show the connect
            // notification again.
            _connectedIeExtensions.Clear();
        }

        public void LoginWithCredentialData(CredentialData credentialData)
        {
            // Uses the login window held by App.Client and runs the login on a thread-pool thread;
            // nothing happens when its DataContext is not an SsoLoginViewModel.
            SsoLoginViewModel viewModel = App.Client._loginWindow.DataContext as SsoLoginViewModel;
            Task.Run(() => viewModel?.LoginWithCredentialData(credentialData));
        }

        /// <summary>
        /// Every error is logged; only ErrorLevel.Message also reaches the user as a notification.
        /// </summary>
        public void ShowError(Exception ex, ErrorLevel errorLevel)
        {
            DebugHelper.AddDebugEntry(ex, PsrTraceCategories.CredentialExchangeService);

            if (errorLevel == ErrorLevel.Message)
            {
                string exceptionText = ExceptionHelper.GetExceptionText(ex);
                ShowNotification(exceptionText);
            }
        }

        public void LogInfo(string info)
        {
            PsrTrace.ReportMessage(null, info, EscalationLevels.NormalMessage, PsrTraceCategories.CredentialExchangeService);
        }

        public void WebsocketPortAssigned(int port)
        {
            DebugHelper.AddDebugEntry($"Terminalserver port assigned: {port}");
            // The port is stored even when not logged in, so the websocket started by a later
            // login uses it.
            WebsocketPort = port;
            if (!IsLoggedIn()) return;

            StopWebsocket();
            StartWebsocket();
        }

        public string GetTerminalId()
        {
            return TerminalId;
        }
    }
}
