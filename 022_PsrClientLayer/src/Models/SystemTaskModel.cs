using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using AlleRo;
using JalrotorStringLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace PsrClientLayer.Models
{
    /// <summary>
    ///     Client layer model of a <see cref="syst_systemTask" />
    /// </summary>
    public class SystemTaskModel : PsrModelBase, IEnumBindingItemSelectionChanged<ComputerScanMethods>
    {
        #region Fields

        private readonly Guid _systemTaskId;
        private readonly Action _hasSystemTaskChanged;
        private bool _offlineViewerPasswordChanged;

        private bool? _isCurrentUserMasterKey;
        private SystemTaskBase _systemTaskBase;
        private bool _isFooterVisible;

        private AddRangeObservableCollection<string> _serverComputerNames;
        private string _systemTaskName;
        private KeyValuePair<Guid, string>? _selectedActiveDirectoryProfile;
        private JalrotorReportQueryConfig _selectedReportQueryConfig;

        private bool _isReadonly;
        private bool _userCanWrite;
        private bool _isNewSystemTask;

        private bool _useOldWebViewer;
        private bool _useNewWebViewer;
        private string _offlineViewerHtmlPassword;
        private string _offlineViewerHtmlConfirmationPassword;

        private string _desasterHtmlWebViewerExportFilePath;
        private JalrotorRsa _newDesasterHtmlWebViewerRsa;
        private byte[] _desasterHtmlWebViewerEncryptionPublicKey;

        private bool _userCanEdit;
        private string _errorText;

        private JalrotorOrganisationUnitUserType _activeDirectorySelectedUserType;

        private JalrotorContainer _discoverServiceCredentialContainer;
        private bool _discoveryLocalWindowsUsersOfServices;
        private bool _discoverAdUsersOfServices;
        private bool _isNetworkFilterRange;
        private string _discoveryServiceIpFrom;
        private string _discoveryServiceIpTo;
        private string _discoveryServiceIpAddress;
        private string _discoveryServiceSubnetMask;
        private string _discoveryServiceDomain;
        private bool _scanOnlyComputersOfDomain;
        private bool _discoveryServiceIsNetworkFilterEnabled;

        private int _webViewerAutoLogoutSeconds = 60;
        private int _webViewerDisplayedDataCount = 20;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Shared setup for both public constructors. The discovery fields start at "-" and the
        /// IPv6 loopback "::1", so they parse as valid until the user changes them.
        /// </summary>
        private SystemTaskModel(Action hasSystemTaskChanged)
        {
            _hasSystemTaskChanged = hasSystemTaskChanged;
            _offlineViewerHtmlPassword = string.Empty;
            _offlineViewerHtmlConfirmationPassword = string.Empty;

            ReportQueryConfigs = new AddRangeObservableCollection<JalrotorReportQueryConfig>();
            ActiveDirectoryProfiles = new ObservableCollection<KeyValuePair<Guid, string>>();
            DiscoveryServiceScanMethods = new AddRangeObservableCollection<EnumBindingItem<ComputerScanMethods>>();
            DiscoveryServiceWmiInstructions = new AddRangeObservableCollection<WmiInstruction>();
            ActiveDirectoryInstructions = new AddRangeObservableCollection<AdInstruction>();
            SelectedWmiInstructions = new AddRangeObservableCollection<WmiInstruction>();
            _discoveryServiceDomain = "-";
            _discoveryServiceIpAddress = "::1";
            _discoveryServiceSubnetMask = "::1";
            _discoveryServiceIpFrom = "::1";
            _discoveryServiceIpTo = "::1";

            ServerComputerNames = new AddRangeObservableCollection<string>();

            // Report add, edit and remove events keep ReportQueryConfigs in step with changes made
            // elsewhere in the session, and rights events update UserCanEdit.
            CurrentSession.Aggregators?.SubscribeAddEvent<JalrotorReportQueryConfig>(OnReportAdded);
            CurrentSession.Aggregators?.SubscribeEditEvent<JalrotorReportQueryConfig>(OnReportChanged);
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorReportQueryConfig>(OnReportRemoved);
            CurrentSession.Aggregators?.SubscribeRightChangedEvent<DataRightChangedEvent>(OnDataRightsChanged);
        }

        /// <summary>
        /// Constructor for initialize with a existing <see cref="JalrotorSystemTask"/>.
        /// </summary>
        /// <param name="isNewSystemTask">Indicates if the <see cref="syst_systemTask" /> is new.</param>
        /// <param name="systemTask">The <see cref="syst_systemTask" />.</param>
        /// <param name="hasSystemTaskChanged">Action invoked when the system task has changed.</param>
        public SystemTaskModel(bool isNewSystemTask, SystemTaskBase systemTask, Action hasSystemTaskChanged)
            : this(hasSystemTaskChanged)
        {
            // CheckPlausibility reads SystemTask.SystemTaskType, so a null task would fail there;
            // it is rejected here first.
            if (systemTask == null)
            {
                throw new ArgumentNullException(nameof(systemTask));
            }

            IsNewSystemTask = isNewSystemTask;
            SystemTask = systemTask;

            if (SystemTask.DataTags == null)
            {
                SystemTask.DataTags = new List<JalrotorDataTag>();
            }

            if (SystemTask.AllowedExecuteServerComputerNames == null)
            {
                SystemTask.AllowedExecuteServerComputerNames = new List<string>();
            }

            // Runs only after SystemTask is set, because the type switch dereferences it.
            CheckPlausibility();
        }

        /// <summary>
        /// Constructor for initialize with a new <see cref="JalrotorSystemTask"/> id. The <see cref="JalrotorSystemTask"/> is loaded by using the <see cref="GetSystemTask"/>.
        /// </summary>
        /// <param name="isNewSystemTask">Indicates if the <see cref="JalrotorSystemTask" /> is new.</param>
        /// <param name="systemTaskId">The <see cref="JalrotorSystemTask" />.</param>
        /// <param name="hasSystemTaskChanged">Action invoked when the system task has changed.</param>
        public SystemTaskModel(bool isNewSystemTask, Guid systemTaskId, Action hasSystemTaskChanged)
            : this(hasSystemTaskChanged)
        {
            // This constructor does not set SystemTask. CheckPlausibility must not run until
            // ChangeSystemTask has been called, because it dereferences SystemTask.
            IsNewSystemTask = isNewSystemTask;
            _systemTaskId = systemTaskId;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// If current SessionUser is in any masterKey group
        /// </summary>
        public bool IsCurrentUserMasterKey => _isCurrentUserMasterKey
                                              ?? (_isCurrentUserMasterKey =
                                                      Session.OrganisationUnitHandler.HasUserMasterKeyMode(CurrentSession.User.Id)).Value;

        /// <summary>
        /// The <see cref="JalrotorSystemTask"/>.
        /// </summary>
        public SystemTaskBase SystemTask
        {
            get => _systemTaskBase;
            private set
            {
                // Rights are checked against the incoming value before the swap; a null value
                // gives false.
                UserCanEdit = value?.CheckRights(SessionId, Rights.RightWrite) == true;
                // Handlers are removed from the old task before the swap so that an old instance
                // can no longer invoke the change callback.
                if (_systemTaskBase != null && !ReferenceEquals(_systemTaskBase, value))
                {
                    _systemTaskBase.PropertyChanged -= _systemTaskBase_PropertyChanged;
                    if (_systemTaskBase.ISettings != null)
                    {
                        _systemTaskBase.ISettings.PropertyChanged -= ISettings_PropertyChanged;
                    }
                }

                // Handlers are attached and the callback invoked only when the reference actually
                // changes; setting the same instance again does nothing here.
                if (SetProperty(ref _systemTaskBase, value))
                {
                    if (_systemTaskBase != null)
                    {
                        _systemTaskBase.PropertyChanged += _systemTaskBase_PropertyChanged;
                        if (_systemTaskBase.ISettings != null)
                        {
                            _systemTaskBase.ISettings.PropertyChanged += ISettings_PropertyChanged;
                        }
                    }

                    _hasSystemTaskChanged?.Invoke();
                }

                // A task with an empty id has not been saved yet, so it is always editable
                // regardless of the rights check.
                if (SystemTask?.Id == Guid.Empty)
                {
                    UserCanEdit = true;
                }

                // Always assigned, and that runs CheckPlausibility, so SystemTask must be set
                // before this line.
                SystemTaskName = value?.Name;
            }
        }

        /// <summary>
        /// Indicates if footer is visible.
        /// </summary>
        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value);
        }

        /// <summary>
        /// The names of the <see cref="JalrotorComputer">computers</see> on which the <see cref="JalrotorSystemTask">system task</see> can be executed.
        /// If the list is empty, the system task can be run on all computers.
        /// </summary>
        public AddRangeObservableCollection<string> ServerComputerNames
        {
            get => _serverComputerNames;
            set => SetProperty(ref _serverComputerNames, value);
        }

        #region BindingLists

        /// <summary>
        /// The available <see cref="JalrotorReportQueryConfig">report query configs</see>.
        /// </summary>
        public AddRangeObservableCollection<JalrotorReportQueryConfig> ReportQueryConfigs { get; }

        /// <summary>
        /// The available <see cref="JalrotorActiveDirectoryProfile">active directory profiles</see>.
        /// </summary>
        public ObservableCollection<KeyValuePair<Guid, string>> ActiveDirectoryProfiles { get; }

        #endregion BindingLists

        #region GUI BindingFields

        /// <summary>
        /// The name of the <see cref="JalrotorSystemTask">system task</see>
        /// </summary>
        public string SystemTaskName
        {
            get => _systemTaskName;
            set

            {
                SetProperty(ref _systemTaskName, value);
                CheckPlausibility();
            }
        }

        /// <summary>
        /// The selected <see cref="JalrotorActiveDirectoryProfile" /> if the <see cref="JalrotorSystemTask" />  type is <see cref="JalrotorSystemTaskType.ActiveDirectorySync" />.
        /// </summary>
        public KeyValuePair<Guid, string>? SelectedActiveDirectoryProfile
        {
            get => _selectedActiveDirectoryProfile;
            set
            {
                SetProperty(ref _selectedActiveDirectoryProfile, value);

                _hasSystemTaskChanged?.Invoke();

                CheckPlausibility();
            }
        }

        /// <summary>
        /// The selected <see cref="JalrotorReportQueryConfig" /> by the user if the <see cref="JalrotorSystemTask" />  type is <see cref="JalrotorSystemTaskType.Report" />.
        /// </summary>
        public JalrotorReportQueryConfig SelectedReportQueryConfig
        {
            get => _selectedReportQueryConfig;
            set
            {
                SetProperty(ref _selectedReportQueryConfig, value);

                _hasSystemTaskChanged?.Invoke();

                CheckPlausibility();

                OnPropertyChanged(nameof(SelectedReportQueryConfig));
            }
        }

        /// <summary>
        /// Indicates if <see cref="SystemTask" /> is readonly.
        /// </summary>
        public bool IsReadonly
        {
            get => _isReadonly;
            set
            {
                SetProperty(ref _isReadonly, value);
                OnPropertyChanged(nameof(IsReadonly));
            }
        }

        /// <summary>
        /// Indicates if the <see cref="SessionUser" /> can write to the <see cref="JalrotorSystemTask" />.
        /// </summary>
        public bool UserCanWrite
        {
            get => _userCanWrite;
            set => SetProperty(ref _userCanWrite, value);
        }

        /// <summary>
        /// Indicates if the <see cref="syst_systemTask" /> is new.
        /// </summary>
        public bool IsNewSystemTask
        {
            get => _isNewSystemTask;
            set
            {
                SetProperty(ref _isNewSystemTask, value);

                // The footer is shown only for tasks that already exist.
                IsFooterVisible = !IsNewSystemTask;
            }
        }

        /// <summary>
        /// Indicates a value if the system task settings has the old or new web viewer mode.
        /// </summary>
        public bool UseOldWebViewer
        {
            get => _useOldWebViewer;
            set
            {
                SetProperty(ref _useOldWebViewer, value);
                // Once the mode is touched, the password checks for the old viewer stay active
                // even if the password itself was never edited.
                WebViewerModeChanged = true;

                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
            }
        }

        /// <summary>
        /// Indicates a value if the system task settings has the old or new web viewer mode.
        /// </summary>
        public bool UseNewWebViewer
        {
            get => _useNewWebViewer;
            set => SetProperty(ref _useNewWebViewer, value);
        }

        /// <summary>
        /// The password to encrypt the html web viewer archive.
        /// </summary>
        public string WebViewerHtmlPassword
        {
            get => _offlineViewerHtmlPassword;
            set
            {
                SetProperty(ref _offlineViewerHtmlPassword, value);
                // The password check for the old viewer starts once the password is edited, and
                // the flag is never cleared again in this class.
                _offlineViewerPasswordChanged = true;
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
                // Raising the confirmation property makes the view re-read the paired field, so a
                // mismatch error appears on both boxes.
                OnPropertyChanged(nameof(WebViewerHtmlConfirmationPassword));
            }
        }

        /// <summary>
        /// The confirmation password to encrypt the html web viewer archive.
        /// </summary>
        public string WebViewerHtmlConfirmationPassword
        {
            get => _offlineViewerHtmlConfirmationPassword;
            set
            {
                SetProperty(ref _offlineViewerHtmlConfirmationPassword, value);
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
                OnPropertyChanged(nameof(WebViewerHtmlPassword));
            }
        }

        /// <summary>
        /// The auto logout timer, when timer runs out the user is logged out of webviewer.
        /// </summary>
        public int WebViewerAutoLogoutSeconds
        {
            get => _webViewerAutoLogoutSeconds;
            set
            {
                SetProperty(ref _webViewerAutoLogoutSeconds, value);
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
            }
        }

        /// <summary>
        /// The amount of items per page.
        /// </summary>
        public int WebViewerDisplayedDataCount
        {
            get => _webViewerDisplayedDataCount;
            set
            {
                SetProperty(ref _webViewerDisplayedDataCount, value);
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
            }
        }

        /// <summary>
        /// The folder path to save the exported desaster html archive file.
        /// </summary>
        public string DesasterHtmlWebViewerExportFilePath
        {
            get => _desasterHtmlWebViewerExportFilePath;
            set
            {
                SetProperty(ref _desasterHtmlWebViewerExportFilePath, value);
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
                OnPropertyChanged(nameof(DesasterHtmlWebViewerExportFilePath));
            }
        }

        /// <summary>
        /// The public rsa object to import the encryption public key from.
        /// </summary>
        public JalrotorRsa NewDesasterHtmlWebViewerRsa
        {
            get => _newDesasterHtmlWebViewerRsa;
            set
            {
                SetProperty(ref _newDesasterHtmlWebViewerRsa, value);
                OnPropertyChanged(nameof(NewDesasterHtmlWebViewerRsa));
            }
        }

        /// <summary>
        /// The public key of the rsa object to encrypt the stored data.
        /// </summary>
        public byte[] DesasterHtmlWebViewerEncryptionPublicKey
        {
            get => _desasterHtmlWebViewerEncryptionPublicKey;
            set
            {
                SetProperty(ref _desasterHtmlWebViewerEncryptionPublicKey, value);
                _hasSystemTaskChanged?.Invoke();
                CheckPlausibility();
                OnPropertyChanged(nameof(DesasterHtmlWebViewerEncryptionPublicKey));
            }
        }

        public bool WebViewerModeChanged { get; set; }

        /// <summary>
        /// Indicates whether this model has a private key (because its model is beeing used to decypher a desaster html webviewer archive).
        /// </summary>
        public bool HasDesasterPrivateKey => NewDesasterHtmlWebViewerRsa != null;

        /// <summary>
        /// Binding action to call when the user loses write rights for the datastate while beeing on the edit view of the corresponding <see cref="JalrotorSystemTask"/>.
        /// </summary>
        public Action DataRightWriteLost { get; set; }

        /// <summary>
        /// Indicates if the current <see cref="JalrotorUser1"/> has writerights for the referenced <see cref="JalrotorSystemTask"/>.
        /// </summary>
        public bool UserCanEdit
        {
            get => _userCanEdit;
            set => SetProperty(ref _userCanEdit, value);
        }

        /// <summary>
        /// Indicates if the <see cref="JalrotorSystemTask"/> has an error.
        /// </summary>
        public string ErrorText
        {
            get => _errorText;
            set => SetProperty(ref _errorText, value);
        }

        #region ActiveDirectory Sync

        /// <inheritdoc cref="SystemTaskActiveDirectorySync.TaskSettings.NewUsersType" />
        public JalrotorOrganisationUnitUserType ActiveDirectorySelectedUserType
        {
            get => _activeDirectorySelectedUserType;
            set => SetProperty(ref _activeDirectorySelectedUserType, value);
        }

        #endregion

        #region DiscoverService

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.CredentialContainerId" />
        public JalrotorContainer DiscoverServiceCredentialContainer
        {
            get => _discoverServiceCredentialContainer;
            set
            {
                if (SetProperty(ref _discoverServiceCredentialContainer, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                    OnPropertyChanged(nameof(DiscoverServiceCredentialContainerName));
                }
            }
        }

        /// <summary>
        /// Binding property for the current discovery service credential container name.
        /// </summary>
        public string DiscoverServiceCredentialContainerName => DiscoverServiceCredentialContainer?.DataName() ?? string.Empty;

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.ComputerScanMethods" />
        public AddRangeObservableCollection<EnumBindingItem<ComputerScanMethods>> DiscoveryServiceScanMethods { get; }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.WmiInstructions" />
        public AddRangeObservableCollection<WmiInstruction> DiscoveryServiceWmiInstructions { get; }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.AdInstructions" />
        public AddRangeObservableCollection<AdInstruction> ActiveDirectoryInstructions { get; }

        public AddRangeObservableCollection<WmiInstruction> SelectedWmiInstructions { get; }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.DiscoveryLocalWindowsUsersOfServices" />
        public bool DiscoveryLocalWindowsUsersOfServices
        {
            get => _discoveryLocalWindowsUsersOfServices;
            set => SetProperty(ref _discoveryLocalWindowsUsersOfServices, value);
        }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.DiscoverAdUsersOfServices" />
        public bool DiscoverAdUsersOfServices
        {
            get => _discoverAdUsersOfServices;
            set => SetProperty(ref _discoverAdUsersOfServices, value);
        }

        /// <summary>
        /// Indicates if the ip address range filter is used.
        /// </summary>
        public bool IsDiscoveryServiceNetworkFilterRange
        {
            get => _isNetworkFilterRange;
            set
            {
                if (SetProperty(ref _isNetworkFilterRange, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                }
            }
        }

        /// <inheritdoc cref="NetworkFilterIpRange.IpFrom" />
        public string DiscoveryServiceIpFrom
        {
            get => _discoveryServiceIpFrom;
            set
            {
                if (SetProperty(ref _discoveryServiceIpFrom, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                    OnPropertyChanged(nameof(DiscoveryServiceIpFrom));
                }
            }
        }

        /// <inheritdoc cref="NetworkFilterIpRange.IpTo" />
        public string DiscoveryServiceIpTo
        {
            get => _discoveryServiceIpTo;
            set
            {
                if (SetProperty(ref _discoveryServiceIpTo, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                    OnPropertyChanged(nameof(DiscoveryServiceIpTo));
                }
            }
        }

        /// <inheritdoc cref="NetworkFilterNetworkAddress.Network" />
        public string DiscoveryServiceIpAddress
        {
            get => _discoveryServiceIpAddress;
            set
            {
                if (SetProperty(ref _discoveryServiceIpAddress, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                    OnPropertyChanged(nameof(DiscoveryServiceIpAddress));
                }
            }
        }

        /// <inheritdoc cref="NetworkFilterNetworkAddress.Subnetmask" />
        public string DiscoveryServiceSubnetMask
        {
            get => _discoveryServiceSubnetMask;
            set
            {
                if (SetProperty(ref _discoveryServiceSubnetMask, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                    OnPropertyChanged(nameof(DiscoveryServiceSubnetMask));
                }
            }
        }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.Domain" />
        public string DiscoveryServiceDomain
        {
            get => _discoveryServiceDomain;
            set
            {
                if (SetProperty(ref _discoveryServiceDomain, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                }
            }
        }

        /// <inheritdoc cref="SystemTaskDiscoverService.TaskSettings.OnlyDiscoverComputersInDomain" />
        public bool ScanOnlyComputersOfDomain
        {
            get => _scanOnlyComputersOfDomain;
            set
            {
                if (SetProperty(ref _scanOnlyComputersOfDomain, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                }
            }
        }

        /// <summary>
        /// Indicates if the ip address filter is enabled in <see cref="SystemTaskDiscoverService"/> execution.
        /// </summary>
        public bool DiscoveryServiceIsNetworkFilterEnabled
        {
            get => _discoveryServiceIsNetworkFilterEnabled;
            set
            {
                if (SetProperty(ref _discoveryServiceIsNetworkFilterEnabled, value))
                {
                    _hasSystemTaskChanged?.Invoke();
                    CheckPlausibility();
                }
            }
        }
        #endregion

        #endregion

        #endregion Properties

        #region Methods

        /// <summary>
        /// Changes the <see cref="SystemTask"/> of this model and sets the <see cref="ServerComputerNames"/> accordingly.
        /// </summary>
        /// <param name="systemTask">The new rule</param>
        public void ChangeSystemTask(SystemTaskBase systemTask)
        {
            // Assigning through the property swaps the change subscriptions, checks rights and
            // updates the name.
            SystemTask = systemTask ?? throw new ArgumentNullException(nameof(systemTask));
            if (SystemTask.DataTags == null)
            {
                SystemTask.DataTags = new List<JalrotorDataTag>();
            }

            // The list is rebuilt from the task; a null list leaves it empty, which means the task
            // may run on every computer.
            ServerComputerNames.Clear();
            if (SystemTask.AllowedExecuteServerComputerNames != null)
            {
                ServerComputerNames.AddRange(SystemTask.AllowedExecuteServerComputerNames);
            }
        }

        /// <summary>
        /// Initializes the <see cref="SystemTaskModel"/> (this method is called when the view gets ready to show, e.g. in the LoadedEvent of the corresponding codebehind view).
        /// Call this only once as soon as the view is loaded for the first time.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Gets the <see cref="JalrotorSystemTask" />.
        /// </summary>
        /// <returns>The <see cref="JalrotorSystemTask" />.</returns>
        public SystemTaskBase GetSystemTask()
        {
            // An id given to the constructor takes precedence; otherwise the id of the current
            // task is used. Returns null when neither exists.
            var systemTaskId = _systemTaskId;

            if (_systemTaskId == Guid.Empty)
            {
                if (SystemTask == null)
                {
                    return null;
                }

                systemTaskId = SystemTask.Id;
            }

            var systemTask = Session?.SystemTaskHandler.GetSystemTask(systemTaskId);
            // A null list is replaced by an empty one, so callers can enumerate it without a null
            // check.
            if (systemTask != null && systemTask.AllowedExecuteServerComputerNames == null)
            {
                systemTask.AllowedExecuteServerComputerNames = new List<string>();
            }

            return systemTask;
        }

        /// <summary>
        /// Loads the list of <see cref="JalrotorReportQueryConfig"/>.
        /// </summary>
        public IList<JalrotorReportQueryConfig> LoadReportQueries()
        {
            return Session?.ReportQueryConfigHandler.GetReportQueryConfigList(new ListFilter());
        }

        /// <summary>
        /// Loads the list of <see cref="JalrotorActiveDirectoryProfile"/>.
        /// </summary>
        public IEnumerable<JalrotorActiveDirectoryProfile> LoadActiveDirectoryProfiles()
        {
            return Session?.ActiveDirectoryHandler.GetActiveDirectoryProfileList(new ListFilter());
        }

        /// <summary>
        /// Sets the edit mode for <see cref="JalrotorSystemTask"/>.
        /// </summary>
        public void EditSystemTask()
        {
            IsReadonly = false;
        }

        /// <summary>
        /// Sets the readonly mode for <see cref="JalrotorSystemTask"/>.
        /// </summary>
        public void QuitEditMode()
        {
            IsReadonly = true;
        }

        /// <summary>
        /// Adds or edits the <see cref="JalrotorSystemTask" />.
        /// </summary>
        public void SaveSystemTask()
        {
            if (IsNewSystemTask)
            {
                AddSystemTask();
            }
            else
            {
                UpdateSystemTask();
            }
        }

        /// <summary>
        /// Adds Filter <see cref="ListFilter" /> to Filterlist if not already existing, otherwise does nothing.
        /// </summary>
        /// <param name="currentFilter">The <see cref="ListFilter"/> to be added to the filterlist if it does not already exist.</param>
        /// <returns>the <see cref="ListFilter"/> which has been considered correct.</returns>
        public ListFilter MatchListFilter(ListFilter currentFilter) => Session?.ListFilterHandler.MatchListFilter(currentFilter, JalrotorEntityObjectType.EntityObjectTypeSystemTask);

        /// <summary>
        /// Checks if the <see cref="UserGroup"/> has <see cref="Rights"/> for given <see cref="JalrotorIData.Id"/>.
        /// </summary>
        /// <param name="dataId">The <see cref="JalrotorIData.Id"/> to check rights for.</param>
        /// <param name="rights">The <see cref="Rights"/> to check for..</param>
        /// <returns>Returns true if the <see cref="UserGroup"/> has the <see cref="Rights"/>, otherwise false.</returns>
        public bool CheckRights(Guid dataId, Rights rights)
        {
            return Session.RightHandler.GetCurrentConnectionDataRights(dataId)?.HasFlag(rights) == true;
        }

        /// <summary>
        ///     Checks if the edit tab should be shown after opening the view.
        /// </summary>
        public bool EditTabAfterOpening()
        {
            return Session.OptionHandler.EditTabAfterOpening;
        }

        /// <summary>
        /// Gets a <see cref="JalrotorContainer"/> object.
        /// </summary>
        /// <param name="containerId">The id of the container.</param>
        /// <returns>The container, or null if there is no session.</returns>
        public JalrotorContainer GetContainer(Guid containerId)
        {
            return Session?.ContainerHandler.GetContainer(containerId);
        }

        /// <summary>
        /// Checks if the user has rights to change configuration of the current task.
        /// </summary>
        public void CheckSystemTaskRights()
        {
            var systemTaskId = SystemTask?.Id ?? Guid.Empty;

            // An empty id means a task that has not been saved yet, which the current user may
            // always edit.
            UserCanEdit = systemTaskId == Guid.Empty || CheckRights(systemTaskId, Rights.RightWrite);
        }

        /// <summary>
        /// Checks if the corresponding user option is active to allow adding a tag
        /// </summary>
        /// <returns>The value of the corresponding user option</returns>
        public bool UserCanAddTag()
        {
            try
            {
                // Any failure to read the option is logged and treated as "not allowed".
                return Session.OptionHandler.GetBoolOption("UserRightOptionCanAddTag");
            }
            catch (Exception exception)
            {
                PsrTrace.ReportMessage(null, $"Exception on {nameof(UserCanAddTag)}", exception);
                return false;
            }

        }

        /// <summary>
        /// Calls the <see cref="PasswordResetHandler.ContainerAndItemsHaveRight" /> method of the handler
        /// </summary>
        public bool ContainerAndItemsHaveRightRight(JalrotorContainer pw)
        {
            return HandlerManager.GetSession(SessionId).PasswordResetHandler.ContainerAndItemsHaveRight(pw, Rights.RightRight);
        }

        /// <summary>
        /// Checks if password in credential container has correct permission and checks if login to domain with give credential container password container is possible.
        /// </summary>
        /// <param name="exception">
        /// Contains <see cref="Exception"/> if login to domain was not possible.
        /// </param>
        /// <returns>
        /// True if login to domain was possible (exception == null), false otherwise.
        /// </returns>
        public bool TestActiveDirectoryConnection(out Exception exception)
        {
            exception = null;

            // Throws before anything else runs when no container is selected; problems with the
            // container's contents also throw and are not returned through the out parameter.
            if (DiscoverServiceCredentialContainer == null)
            {
                throw new JalrotorExceptionNull($"The {nameof(DiscoverServiceCredentialContainer)} must not be empty", JalrotorExceptionCode.A_TOOLBOX_NULLEXCEPTION_SYSTEMTASK_DISCOVERY_SERVICE_CREDENTIAL_CONTAINER_MISSING);
            }

            var usernameItem = DiscoverServiceCredentialContainer.Items?.FirstOrDefault(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName);
            var passwordItem = DiscoverServiceCredentialContainer.Items?.FirstOrDefault(i => i.IsPasswordItem());

            CheckThrowDiscoveryServiceCredentialContainerPlausibilities();

            var passwordItemBinding = new ContainerItemBinding(SessionId, passwordItem);
            // The password is revealed to read its value in clear text, which is then passed as
            // bytes to the domain login test.
            passwordItemBinding.ShowOrHidePasswordValues(true);
            var passwordByteArray = JalrotorStringFunc.GetBytes(passwordItemBinding.PasswordValue);
            try
            {
                // Exceptions from the connection test are returned through the out parameter with
                // a false result; a null session also gives false.
                return Session?.DiscoveryHandler.TestActiveDirectoryConnection(DiscoveryServiceDomain, usernameItem?.Value, passwordByteArray) == true;
            }
            catch (Exception ex)
            {
                exception = ex;
                PsrTrace.ReportMessage(null, $"{nameof(SystemTaskModel)}->{nameof(TestActiveDirectoryConnection)} failed!", ex, PsrTraceCategories.ActiveDirectory);
                return false;
            }
        }

        /// <summary>
        /// initializes the <see cref="ReportQueryConfigs"/> from database.
        /// </summary>
        public async void InitializeReportQueriesFromDatabase()
        {
            var systemTaskBase = await LoadAsync(() => Session?.SystemTaskHandler.GetSystemTask(_systemTaskId));

            if (systemTaskBase?.SystemTaskType == JalrotorSystemTaskType.SystemTaskReport)
            {
                var reportQueryConfigs = await LoadAsync(() => Session?.ReportQueryConfigHandler.GetReportQueryConfigList(new ListFilter()));

                ReportQueryConfigs.Clear();
                ReportQueryConfigs.AddRange(reportQueryConfigs);
            }
        }

        /// <summary>
        /// Determines what changes when a user changes a checkbox for a scanMethods.
        /// </summary>
        /// <param name="enumType">The selected scan method.</param>
        public void SelectionChanged(ComputerScanMethods enumType)
        {
            // The network filter is enabled exactly when the Network scan method is ticked;
            // unticking it turns the filter off.
            DiscoveryServiceIsNetworkFilterEnabled = DiscoveryServiceScanMethods.Any(i => i.IsSelected && i.EnumValue == ComputerScanMethods.ScanPingNetwork);

            _hasSystemTaskChanged?.Invoke();
        }

        #region EventHandler

        private void _systemTaskBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _hasSystemTaskChanged?.Invoke();
        }

        private void ISettings_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _hasSystemTaskChanged?.Invoke();
        }

        /// <summary>
        /// Triggered when a <see cref="JalrotorReportQueryConfig"/> was added. Adds it to the <see cref="ReportQueryConfigs"/> if not already contained.
        /// </summary>
        /// <param name="reportQueryConfig">the added <see cref="JalrotorReportQueryConfig"/> object</param>
        private void OnReportAdded(JalrotorReportQueryConfig reportQueryConfig)
        {
            // Duplicates by id are ignored, so the same report is not added twice when the event
            // repeats.
            if (reportQueryConfig == null || ReportQueryConfigs.Any(r => r.Id == reportQueryConfig.Id))
                return;

            RunOnUiThread(() => ReportQueryConfigs.Add(reportQueryConfig));
        }

        /// <summary>
        /// Triggered when a <see cref="JalrotorReportQueryConfig"/> was changed. Replaces it in the <see cref="ReportQueryConfigs"/>.
        /// </summary>
        /// <param name="reportQueryConfig">the changed <see cref="JalrotorReportQueryConfig"/> object</param>
        private void OnReportChanged(JalrotorReportQueryConfig reportQueryConfig)
        {
            if (reportQueryConfig == null)
                return;

            // The index is looked up on the calling thread and then used on the UI thread; if the
            // list changes in between, the index may point to a different item.
            var index = ReportQueryConfigs.FindIndex(r => r.Id == reportQueryConfig.Id);
            if (index >= 0)
                RunOnUiThread(() => ReportQueryConfigs[index] = reportQueryConfig);
        }

        /// <summary>
        /// Triggered when a <see cref="JalrotorReportQueryConfig"/> was removed. Removes it from the <see cref="ReportQueryConfigs"/>.
        /// </summary>
        /// <param name="reportQueryConfig">the removed <see cref="JalrotorReportQueryConfig"/> object</param>
        private void OnReportRemoved(JalrotorReportQueryConfig reportQueryConfig)
        {
            if (reportQueryConfig == null)
                return;

            var existingReportQueryConfig = ReportQueryConfigs.FirstOrDefault(r => r.Id == reportQueryConfig.Id);
            if (existingReportQueryConfig != null)
            {
                RunOnUiThread(() => ReportQueryConfigs.Remove(existingReportQueryConfig));
            }
        }

        #endregion

        #region plausibility

        /// <summary>
        /// Checks the properties of the model before the model is saved.
        /// </summary>
        [SuppressMessage("Style", "IDE0066:Umgeben Sie eine switch-case-Anweisung, die switch-case verwendet, mit einer Anweisung, die Ausdrucksform verwendet.", Justification = "<Ausstehend>")]
        public void CheckPlausibility()
        {
            ClearErrorsForAllProperties();
            ErrorText = string.Empty;

            if (string.IsNullOrWhiteSpace(SystemTaskName))
            {
                AddError(SystemTaskEditViewResource.PlausibilitySystemTaskNameEmpty, nameof(SystemTaskName));
            }

            // The limit is 250 characters; a 251-character name fails, and a null name passes here
            // because the comparison with null is false.
            if (SystemTaskName?.Length > 250)
            {
                AddError(SystemTaskEditViewResource.PlausibilitySystemTaskNameTooLong, nameof(SystemTaskName));
            }

            switch (SystemTask?.SystemTaskType)
            {
                case JalrotorSystemTaskType.SystemTaskOfflineViewExport:
                    // The old viewer's password is checked only after the password or the mode has
                    // been edited, so an unchanged stored task can still be saved.
                    if (UseOldWebViewer && (_offlineViewerPasswordChanged || WebViewerModeChanged))
                    {

                        if (string.IsNullOrWhiteSpace(WebViewerHtmlPassword))
                        {
                            AddError(SystemTaskEditViewResource.PlausibilityPasswordEmpty, nameof(WebViewerHtmlPassword));
                            ErrorText = SystemTaskEditViewResource.PlausibilityPasswordEmpty;
                        }

                        if (WebViewerHtmlPassword != WebViewerHtmlConfirmationPassword)
                        {
                            AddError(ExceptionResource.ClientPlausiPasswordDoesNotMatchConfirmation, nameof(WebViewerHtmlConfirmationPassword));
                            ErrorText = ExceptionResource.ClientPlausiPasswordDoesNotMatchConfirmation;
                        }

                        var policyCategoriesModel = new PolicyCategoriesModel();
                        var categoryPolicy = policyCategoriesModel.GetCategoryPolicy(JalrotorPolicyCategory.Password);
                        // The user name is passed to the password policy check as a word that is
                        // not allowed in the password.
                        var exceptions = categoryPolicy?.IsValidPolicyPassword(WebViewerHtmlPassword, new List<string> { CurrentSession.User.UserName });
                        if (exceptions != null && exceptions.Count > 0)
                        {
                            AddError(SystemTaskEditViewResource.PlausibilityPasswordPolicyError, nameof(WebViewerHtmlPassword));
                            ErrorText = SystemTaskEditViewResource.PlausibilityPasswordPolicyError;
                        }

                        break;
                    }
                    break;
                case JalrotorSystemTaskType.SystemTaskReport:
                    if (SelectedReportQueryConfig == null)
                    {
                        AddError(SystemTaskEditViewResource.PlausibilityReportQueryEmpty, nameof(SelectedReportQueryConfig));
                    }
                    break;
                case JalrotorSystemTaskType.SystemTaskActiveDirectorySync:
                    // A selected profile with an empty Guid key counts as no selection.
                    if (SelectedActiveDirectoryProfile == null || SelectedActiveDirectoryProfile.Value.Key == Guid.Empty)
                    {
                        AddError(SystemTaskEditViewResource.PlausibilitySelectedAdProfileEmpty, nameof(SelectedActiveDirectoryProfile));
                    }
                    break;
                case JalrotorSystemTaskType.SystemTaskDiscoverService:
                    if (DiscoverServiceCredentialContainer?.Items == null)
                    {
                        AddError(SystemTaskEditViewResource.PlausibilityPasswordEmpty, nameof(DiscoverServiceCredentialContainerName));
                    }
                    else
                    {
                        if (DiscoverServiceCredentialContainer.Items.All(i => i.ContainerItemType != JalrotorContainerItemType.ContainerItemUserName))
                        {
                            AddError(SystemTaskEditViewResource.CredentialContainerNoUsernameField, nameof(DiscoverServiceCredentialContainerName));
                        }

                        if (DiscoverServiceCredentialContainer.Items.All(i => !i.IsPasswordItem()))
                        {
                            AddError(SystemTaskEditViewResource.CredentialContainerNoPasswordField, nameof(DiscoverServiceCredentialContainerName));
                        }
                    }

                    // IP fields are checked only when the filter is enabled; the range fields and
                    // the address/mask fields are checked as alternatives, never together.
                    if (DiscoveryServiceIsNetworkFilterEnabled)
                    {
                        if (IsDiscoveryServiceNetworkFilterRange)
                        {
                            if (!IPAddress.TryParse(DiscoveryServiceIpFrom, out _))
                            {
                                AddError(SystemTaskEditViewResource.PlausibilityIpAddressInvalid, nameof(DiscoveryServiceIpFrom));
                            }

                            if (!IPAddress.TryParse(DiscoveryServiceIpTo, out _))
                            {
                                AddError(SystemTaskEditViewResource.PlausibilityIpAddressInvalid, nameof(DiscoveryServiceIpTo));
                            }
                        }
                        else
                        {
                            if (!IPAddress.TryParse(DiscoveryServiceIpAddress, out _))
                            {
                                AddError(SystemTaskEditViewResource.PlausibilityIpAddressInvalid, nameof(DiscoveryServiceIpAddress));
                            }

                            if (!IPAddress.TryParse(DiscoveryServiceSubnetMask, out _))
                            {
                                AddError(SystemTaskEditViewResource.PlausibilitySubnetMaskInvalid, nameof(DiscoveryServiceSubnetMask));
                            }
                        }
                    }

                    if (string.IsNullOrWhiteSpace(DiscoveryServiceDomain))
                    {
                        AddError(SystemTaskEditViewResource.PlausibilityDomainEmpty, nameof(DiscoveryServiceDomain));
                    }

                    break;
                case JalrotorSystemTaskType.SystemTaskDesasterHtmlWebViewer:
                    if (string.IsNullOrWhiteSpace(DesasterHtmlWebViewerExportFilePath))
                    {
                        AddError(SystemTaskEditViewResource.PlausibilityEmptyDesasterWebViewerPath, nameof(DesasterHtmlWebViewerExportFilePath));
                    }

                    // The null check keeps ContainsInvalidPathChars from running on a null path;
                    // the empty-path error is added separately above.
                    if (DesasterHtmlWebViewerExportFilePath != null && DesasterHtmlWebViewerExportFilePath.ContainsInvalidPathChars())
                    {
                        AddError(SystemTaskEditViewResource.PlausibilityDesasterWebViewerPathContainsInvalidChars, nameof(DesasterHtmlWebViewerExportFilePath));
                    }

                    break;
            }
        }

        /// <summary>
        /// Unlike CheckPlausibility, these checks throw on the first failure; used right before the
        /// container is used for a login or saved.
        /// </summary>
        private void CheckThrowDiscoveryServiceCredentialContainerPlausibilities()
        {
            if (DiscoverServiceCredentialContainer?.Items == null)
            {
                throw new JalrotorExceptionNull($"The {nameof(DiscoverServiceCredentialContainer)} must not be empty", JalrotorExceptionCode.A_TOOLBOX_NULLEXCEPTION_SYSTEMTASK_DISCOVERY_SERVICE_CREDENTIAL_CONTAINER_MISSING);
            }

            if (DiscoverServiceCredentialContainer.Items.All(i => i.ContainerItemType != JalrotorContainerItemType.ContainerItemUserName))
            {
                throw new JalrotorException("The selected password has no username field!", JalrotorExceptionCode.A_TOOLBOX_EXCEPTION_PW_RESET_NO_USERNAME_ITEM);
            }

            if (DiscoverServiceCredentialContainer.Items.All(i => !i.IsPasswordItem()))
            {
                throw new JalrotorException("The selected password has no password field!", JalrotorExceptionCode.A_TOOLBOX_EXCEPTION_PW_RESET_NO_PASSWORD_ITEM);
            }
        }
        #endregion 

        /// <summary>
        /// Copies the view fields into the settings of the concrete task type before the handler
        /// call. The name is always copied. A type with no matching branch keeps its settings
        /// unchanged. It can throw, and it can create or delete a server key as a side effect.
        /// </summary>
        private void SetSettingsByTaskType()
        {
            SystemTask.Name = SystemTaskName;

            if (SystemTask is SystemTaskOfflineViewExport offlineViewerTask)
            {
                var settings = offlineViewerTask.Settings;
                settings.HtmlPassword = WebViewerHtmlPassword;
                // The old viewer flag is stored inverted, so UseOldWebViewer = true saves
                // IsNewExport = false.
                settings.IsNewExport = !UseOldWebViewer;
                settings.AutoLogoutSeconds = WebViewerAutoLogoutSeconds;
                settings.DisplayedDataCount = WebViewerDisplayedDataCount;
            }

            if (SystemTask is SystemTaskReport reportTask)
            {
                // Throws a NullReferenceException when no report config is selected, so the Report
                // plausibility error has to be cleared before saving.
                reportTask.Settings.ReportQueryConfigId = SelectedReportQueryConfig.Id;
            }

            if (SystemTask is SystemTaskActiveDirectorySync adTask)
            {
                var settings = adTask.Settings;

                // GetValueOrDefault gives an empty Guid and a null name when no profile is
                // selected, which CheckPlausibility reports as an error.
                settings.ActiveDirectoryProfileId = SelectedActiveDirectoryProfile.GetValueOrDefault().Key;
                settings.ActiveDirectoryProfileName = SelectedActiveDirectoryProfile.GetValueOrDefault().Value;

                // When the license allows no light client users, new users are always created as
                // Normal, whatever type was selected.
                settings.NewUsersType = Session.OrganisationUnitHandler.LicenseAllowsLightClientUsers() ? ActiveDirectorySelectedUserType : JalrotorOrganisationUnitUserType.NormalUser;
            }

            if (SystemTask is SystemTaskDiscoverService discoverParametersTask)
            {
                // Throws before any settings are written or a server key is created, so an
                // unusable credential container leaves the task and the key store untouched.
                CheckThrowDiscoveryServiceCredentialContainerPlausibilities();

                var settings = discoverParametersTask.Settings;
                settings.CredentialContainerId = DiscoverServiceCredentialContainer.Id;

                var scanMethods = DiscoveryServiceScanMethods.Where(m => m.IsSelected).Select(m => m.EnumValue);
                // The flags are rebuilt from zero on every save so that a method unticked in the
                // view is also cleared; selecting Network and one other method gives the OR of
                // both values.
                settings.ComputerScanMethods = 0;

                foreach (var scanMethod in scanMethods)
                {
                    settings.ComputerScanMethods |= scanMethod;
                }

                // The network filter is written only when the Network method is selected;
                // otherwise any earlier filter in the settings stays as it was.
                if (settings.ComputerScanMethods.HasFlag(ComputerScanMethods.ScanPingNetwork))
                {
                    if (IsDiscoveryServiceNetworkFilterRange)
                    {
                        // Parsing throws with a field-specific code, so an address the
                        // plausibility check would flag also stops the save here, before the
                        // filter is replaced.
                        var parsedIpFrom = ParseIpAddress(DiscoveryServiceIpFrom, JalrotorExceptionCode.A_ACTIVE_DIRECTORY_EXCEPTION_INVALID_IP_SPECIFICATION_FROM);
                        var parsedIpTo = ParseIpAddress(DiscoveryServiceIpTo, JalrotorExceptionCode.A_ACTIVE_DIRECTORY_EXCEPTION_INVALID_IP_SPECIFICATION_TO);

                        settings.NetworkFilter = new NetworkFilterIpRange
                        {
                            IpFrom = parsedIpFrom,
                            IpTo = parsedIpTo
                        };
                    }
                    else
                    {
                        var parsedIpAddress = ParseIpAddress(DiscoveryServiceIpAddress, JalrotorExceptionCode.A_ACTIVE_DIRECTORY_EXCEPTION_INVALID_IP_SPECIFICATION_ADDRESS);
                        var parsedSubnetMask = ParseIpAddress(DiscoveryServiceSubnetMask, JalrotorExceptionCode.A_ACTIVE_DIRECTORY_EXCEPTION_INVALID_IP_SPECIFICATION_SUBNETMASK);

                        settings.NetworkFilter = new NetworkFilterNetworkAddress
                        {
                            Network = parsedIpAddress,
                            Subnetmask = parsedSubnetMask
                        };
                    }
                }

                // CheckPlausibility only records errors, so the empty domain is rejected again
                // here to keep it from reaching the saved settings.
                if (string.IsNullOrWhiteSpace(DiscoveryServiceDomain))
                {
                    throw new JalrotorException("The domain must not be empty!", JalrotorExceptionCode.A_ACTIVE_DIRECTORY_EXCEPTION_INVALID_DOMAIN_SPECIFICATION);
                }

                settings.Domain = DiscoveryServiceDomain;
                settings.OnlyDiscoverComputersInDomain = ScanOnlyComputersOfDomain;

                settings.WmiInstructions = DiscoveryServiceWmiInstructions.ToList();
                settings.AdInstructions = ActiveDirectoryInstructions.ToList();
                settings.DiscoveryLocalWindowsUsersOfServices = DiscoveryLocalWindowsUsersOfServices;
                settings.DiscoverAdUsersOfServices = DiscoverAdUsersOfServices;

                // A zero ServerKeyId means no key exists yet, so one is created under the task
                // name; only a key created here may be deleted again when a later step fails.
                var createdNewServerKey = settings.ServerKeyId == Guid.Empty;
                var serverKey = createdNewServerKey ? Session.ServerKeyHandler.CreateServerKey(SystemTask.Name) : Session.ServerKeyHandler.GetServerKey(settings.ServerKeyId);

                // If the key is missing or granting the container right fails, a key created in
                // this call is deleted and ServerKeyId reset to zero, so a retry creates a fresh
                // key instead of pointing at a deleted one; the exception is rethrown.
                try
                {
                    if (serverKey == null)
                    {
                        throw new JalrotorExceptionNull("No server key found", JalrotorExceptionCode.A_SERVICELIB_EXCEPTION_SERVERKEY_KEY_NOT_FOUND);
                    }

                    settings.ServerKeyId = serverKey.Id;

                    Session.ServerKeyHandler.AddContainerDataRightForServerKey(DiscoverServiceCredentialContainer, serverKey);
                }
                catch (Exception)
                {
                    if (createdNewServerKey && serverKey != null && serverKey.Id != Guid.Empty)
                    {
                        Session.ServerKeyHandler.DeleteServerKey(serverKey.Id);
                        settings.ServerKeyId = Guid.Empty;
                    }
                    throw;
                }
            }

            if (SystemTask is SystemTaskDesasterHtmlWebViewerExport desasterWebViewerTask)
            {
                var settings = desasterWebViewerTask.Settings;
                settings.WebViewerPath = DesasterHtmlWebViewerExportFilePath;
                settings.IsDesaster = true;
                settings.EncryptionPublicKey = DesasterHtmlWebViewerEncryptionPublicKey;
                settings.DisplayedDataCount = WebViewerDisplayedDataCount;

                // The creating unit is set only once, on the first save; later saves by other
                // users keep the first value.
                if (settings.CreationOrganisationUnitId == Guid.Empty)
                {
                    settings.CreationOrganisationUnitId = CurrentSession.User.Id;
                }
            }
        }

        private static IPAddress ParseIpAddress(string ipString, JalrotorExceptionCode exceptionCode)
        {
            if (!IPAddress.TryParse(ipString, out var result))
            {
                throw new JalrotorException("The IP address is invalid!", exceptionCode);
            }

            return result;
        }

        /// <summary>
        /// Adds the new <see cref="JalrotorSystemTask" />.
        /// </summary>
        private void AddSystemTask()
        {
            // Settings are applied before the add call, because the handler receives SystemTask as
            // it is at that moment.
            SetSettingsByTaskType();

            // The handler's return value replaces the task, which updates UserCanEdit, swaps the
            // change subscriptions and invokes the change callback.
            SystemTask = Session.SystemTaskHandler.AddSystemTask(SystemTask);

            // The flag is cleared before the null check, so a null result still leaves the model
            // in update mode and hides no footer.
            IsNewSystemTask = false;

            if (SystemTask == null)
            {
                return;
            }

            CurrentSession.Aggregators?.PublishAddEvent(SessionId, SystemTask);
        }

        /// <summary>
        /// Updates the <see cref="JalrotorSystemTask"/>.
        /// </summary>
        private void UpdateSystemTask()
        {
            // Confirms the task still exists for this user before any settings are changed or a
            // server key is created.
            if (GetSystemTask() == null)
            {
                throw new JalrotorException("User DataState not active", JalrotorExceptionCode.A_CLIENTLIB_EXCEPTION_USERDATASTATE_NOT_AVAILABLE);
            }

            SetSettingsByTaskType();

            // The handler's return value is not used; the local SystemTask stays the instance that
            // gets published.
            Session.SystemTaskHandler.UpdateSystemTask(SystemTask);

            if (SystemTask == null)
            {
                return;
            }

            CurrentSession.Aggregators?.PublishEditEvent(SessionId, SystemTask);
        }

        /// <summary>
        /// The event of any change of the JalrotorObjectRight of a DataState
        /// </summary>
        private void OnDataRightsChanged(DataRightChangedEvent rightBinding)
        {
            // Events for other data ids are ignored; a null SystemTask also fails this test unless
            // the event id is null.
            if (SystemTask?.Id != rightBinding.DataId)
            {
                return;
            }

            UserCanEdit = SystemTask.CheckRights(SessionId, Rights.RightWrite);

            // The lost-write callback fires only while the view is in edit mode; in read-only mode
            // only UserCanEdit changes.
            if (!IsReadonly && !UserCanEdit)
            {
                DataRightWriteLost?.Invoke();
            }
        }

        /// <summary>
        /// Only the task's own handler is detached; the ISettings handler and the aggregator
        /// subscriptions made in the constructor stay registered.
        /// </summary>
        protected override void DisposeModel()
        {
            if (_systemTaskBase != null)
            {
                _systemTaskBase.PropertyChanged -= _systemTaskBase_PropertyChanged;
            }
        }

        #endregion Methods
    }
}
