/*
 * Runs the older mobile synchronisation wizard, either as a TCP exchange with a device over the
 * selected IP address and port or as a file-based sync. The constructor restores the last used
 * mode, address, port, file, base formular and export filter from user options. StartServer
 * registers callbacks that carry a text protocol: a device handshake, a backup streamed in chunks,
 * progress polling while the sync runs, then sending the result XML back. Single-shot timers move
 * the sync run and the teardown off the callback that answered the device. A long timeout timer
 * ends the session if the device goes silent. Each network session and each file sync is shown as
 * a progress task whose body blocks on a ManualResetEvent until the exchange ends.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading;
using System.Timers;
using AlleRo;
using MtoSerializationLib;
using JalrotorStringLib;
using CalnoZo;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Singletons;
using AlleLio.Language;
using QuaveVia.PsrService;
using Timer = System.Timers.Timer;
using JalrotorExceptionLib;
using PsrClientLayer.Handler;

namespace PsrClientLayer.Models;

/// <summary>
/// Wraps a MobileAppSyncModel, which does the actual sync, and exposes wizard state through
/// properties that raise per-page change events besides the SetProperty notification.
/// </summary>
public class OldMobileSyncModel : PsrModelBase
{
    /// <summary>
    /// 300000 ms is five minutes; the timeout timer is restarted on every received string, so the
    /// limit counts from the device's last activity.
    /// </summary>
    private const int ReceiveTimeoutMs = 300000;

    private BraviVio _server;
    private MobileAppSyncModel _mobileSyncModel;
    /// <summary>
    /// Optional; when null, every device whose information parses without a wrong-password error is
    /// accepted.
    /// </summary>
    private readonly Func<MobileDeviceInformation, bool> _askForDeviceFunc;

    /// <summary>
    /// Result XML handed over by MobileSyncFinished; while it is null or blank, SyncCheck answers
    /// with progress instead of SyncReady.
    /// </summary>
    private string _syncXml;
    private Timer _timerRunSync;
    private Timer _timerReady;
    private Timer _mobileSyncTimeoutTimer;
    /// <summary>
    /// While true, an elapsed timeout only restarts the timer; it is raised while the client waits
    /// on the device, after the result XML is requested or confirmed.
    /// </summary>
    private bool _ignoreTimeoutCheck;
    private bool _mobileSyncHasTimeouted;
    /// <summary>
    /// Set when the result XML is returned for GetSyncXML; the send-finished callback clears it and
    /// re-enables the timeout check.
    /// </summary>
    private bool _sendingExportedXml;
    /// <summary>
    /// The WiFi progress task body waits on this until the device confirms receipt or the timeout
    /// fires.
    /// </summary>
    private ManualResetEvent _wiFiSyncResetEvent;
    private ManualResetEvent _fileSyncResetEvent;

    private bool _showDeviceInformation;
    private string _deviceId;
    private string _deviceName;
    private string _deviceSystem;
    private string _selectedIpAddress;
    /// <summary>
    /// Default port, replaced in the constructor when a LastMobileSyncPort option exists.
    /// </summary>
    private int _tcpServerPort = 11001;
    private string _mobileDatabasePassword;
    private string _syncBaseFormularName;
    private bool _syncIsFinished;
    private bool _syncIsRunning;
    private bool _isFileSync;
    private bool _syncWithExistingFile;
    private string _fileSyncMobileDatabaseName;
    private string _fileSyncFolderOrFile;
    private bool _canDoFileSync;

    public EventHandler<PropertyChangedEventArgs> SyncWelcomePagePropertyChanged;
    public EventHandler<PropertyChangedEventArgs> ServerSettingsPropertyChanged;
    public EventHandler<PropertyChangedEventArgs> SyncStartPagePropertyChanged;
    public EventHandler<JalrotorExceptionCode> ShowErrorMessage;

    /// <summary>
    /// Both 500 ms timers use AutoReset false, so each Start fires exactly once; their handlers
    /// also disable them.
    /// </summary>
    public OldMobileSyncModel(Func<MobileDeviceInformation, bool> askForDeviceFunc = null)
    {
        _askForDeviceFunc = askForDeviceFunc;

        _timerRunSync = new Timer(500)
        {
            AutoReset = false,
            Enabled = false
        };
        _timerRunSync.Elapsed += SyncTimerRunElapsed;

        _timerReady = new Timer(500)
        {
            AutoReset = false,
            Enabled = false
        };
        _timerReady.Elapsed += SyncTimerReadyElapsed;

        if (Session.OptionHandler.GetOption("LastMobileSyncIp", CurrentSession.User, false, false) is JalrotorOptionString lastMobileSyncIp)
        {
            SelectedIpAddress = lastMobileSyncIp.ValueString;
        }

        if (Session.OptionHandler.GetOption("LastMobileSyncPort", CurrentSession.User, false, false) is MtoOptionInteger lastMobileSyncPort)
        {
            TcpServerPort = lastMobileSyncPort.ValueInteger;
        }

        _mobileSyncModel = new MobileAppSyncModel();
        _mobileSyncModel.OnSyncFinished += MobileSyncFinished;

        // Each later right is checked only while CanDoFileSync is still false, so any one of the
        // five cloud options being true enables file sync; missing or non-boolean options leave it
        // false.
        CanDoFileSync = false;
        if (!CanDoFileSync && Session.OptionHandler.GetOption("UserRightOptionCloudICloud", CurrentSession.User, false, true) is MtoOptionBoolean optionCloudIcloud)
        {
            CanDoFileSync = optionCloudIcloud.ValueBoolean;
        }

        if (!CanDoFileSync && Session.OptionHandler.GetOption("UserRightOptionCloudITunes", CurrentSession.User, false, true) is MtoOptionBoolean optionCloudITunes)
        {
            CanDoFileSync = optionCloudITunes.ValueBoolean;
        }

        if (!CanDoFileSync && Session.OptionHandler.GetOption("UserRightOptionCloudDropbox", CurrentSession.User, false, true) is MtoOptionBoolean optionClouDropbox)
        {
            CanDoFileSync = optionClouDropbox.ValueBoolean;
        }

        if (!CanDoFileSync && Session.OptionHandler.GetOption("UserRightOptionCloudGoogleDrive", CurrentSession.User, false, true) is MtoOptionBoolean optionCloudGoogle)
        {
            CanDoFileSync = optionCloudGoogle.ValueBoolean;
        }

        if (!CanDoFileSync && Session.OptionHandler.GetOption("UserRightOptionCloudOneDrive", CurrentSession.User, false, true) is MtoOptionBoolean optionClouOneDrive)
        {
            CanDoFileSync = optionClouOneDrive.ValueBoolean;
        }

        // Mode 2 means file sync, as written by StartFileSync; this runs after CanDoFileSync is
        // final because the IsFileSync setter ignores true while file sync is not allowed.
        if (Session.OptionHandler.GetOption("LastMobileSyncMode", CurrentSession.User, false, false) is MtoOptionInteger mobileSyncMode)
        {
            IsFileSync = mobileSyncMode.ValueInteger == 2;
        }
        if (Session.OptionHandler.GetOption("LastMobileSyncFileName", CurrentSession.User, false, false) is JalrotorOptionString mobileSyncFileName)
        {
            FileSyncFolderOrFile = mobileSyncFileName.ValueString;
            // A non-blank stored file name means the next file sync reuses that existing file.
            SyncWithExistingFile = !string.IsNullOrWhiteSpace(mobileSyncFileName.ValueString);
        }

        // The stored id is used only if it parses as a Guid and a formular container with that
        // data id is found; otherwise the fallback below chooses one.
        if (Session.OptionHandler.GetOption("LastMobileSyncBaseFormular", CurrentSession.User, false, false) is JalrotorOptionString lastMobileSyncTemplateFormular && !string.IsNullOrWhiteSpace(lastMobileSyncTemplateFormular.ValueString) && Guid.TryParse(lastMobileSyncTemplateFormular.ValueString, out var id))
        {
            var container = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter
            {
                DataId = id
            }, null)?.FirstOrDefault();
            if (container != null)
            {
                SyncBaseFormularId = container.Id;
                SyncBaseFormularName = container.DataName();
            }
        }
        // Fallback candidates are formulars whose items include text, URL, password and user name;
        // a single candidate is taken directly, several prefer the one named internetseite or
        // website in any case, else the first; with none the id stays empty and a device handshake
        // is cancelled.
        if (SyncBaseFormularId == null || SyncBaseFormularId == Guid.Empty)
        {
            var formulars = Session.ContainerHandler.GetContainerList(JalrotorContainerType.ContainerFormular, new ContainerListFilter(), null);
            if (formulars != null && formulars.Count > 0)
            {
                var syncFormulars = formulars.Where(f => f.Items != null && f.Items.Any(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemText) && f.Items.Any(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUrl) && f.Items.Any(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemPassword) && f.Items.Any(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemUserName)).ToList();
                if (syncFormulars.Any())
                {
                    if (syncFormulars.Count == 1)
                    {
                        var container = syncFormulars.FirstOrDefault();
                        SyncBaseFormularId = container.Id;
                        SyncBaseFormularName = container.DataName();
                    }
                    else
                    {
                        // Standard: "Internetseite"
                        var standardContainer = syncFormulars.FirstOrDefault(f => f.Name.ToLower() == "internetseite" || f.Name.ToLower() == "website");
                        if (standardContainer != null)
                        {
                            SyncBaseFormularId = standardContainer.Id;
                            SyncBaseFormularName = standardContainer.DataName();
                        }
                        else
                        {
                            var container = syncFormulars.FirstOrDefault();
                            SyncBaseFormularId = container.Id;
                            SyncBaseFormularName = container.DataName();
                        }
                    }
                }
            }
        }

        // Export filter
        if (Session.OptionHandler.GetOption("MobileSyncExportFilter", CurrentSession.User, false, false) is JalrotorOptionString optionExportFilter &&
            !string.IsNullOrWhiteSpace(optionExportFilter.ValueString))
        {
            // The last export filter is stored as JSON; if the option is missing, blank or
            // deserializes to null, the default password container filter below is used instead.
            _mobileSyncModel.ExportFilter = JsonSerializer.DeserializeObject<ContainerListFilter>(optionExportFilter.ValueString);
        }

        if (_mobileSyncModel.ExportFilter == null)
        {
            _mobileSyncModel.ExportFilter = Session.ListFilterHandler.GetContainerListFilter(JalrotorContainerType.ContainerPassword, true);
        }

        // Applies to the filter from either source before any sync uses it.
        _mobileSyncModel.ExportFilter.SaveFilter = false;
    }

    /// <summary>
    /// Cleared when a session ends or times out.
    /// </summary>
    public bool ShowDeviceInformation
    {
        get => _showDeviceInformation;
        set => SetProperty(ref _showDeviceInformation, value);
    }

    public string DeviceId
    {
        get => _deviceId;
        set => SetProperty(ref _deviceId, value);
    }
    public string DeviceName
    {
        get => _deviceName;
        set => SetProperty(ref _deviceName, value);
    }
    public string DeviceSystem
    {
        get => _deviceSystem;
        set => SetProperty(ref _deviceSystem, value);
    }

    /// <summary>
    /// Raises ServerSettingsPropertyChanged after SetProperty on every assignment, including the
    /// one from the stored option in the constructor.
    /// </summary>
    public string SelectedIpAddress
    {
        get => _selectedIpAddress;
        set
        {
            SetProperty(ref _selectedIpAddress, value);
            ServerSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedIpAddress)));
        }
    }

    public int TcpServerPort
    {
        get => _tcpServerPort;
        set
        {
            SetProperty(ref _tcpServerPort, value);
            ServerSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TcpServerPort)));
        }
    }

    /// <summary>
    /// The value is passed straight to the sync model; the device handshake can then fail with
    /// MobileSyncWrongPassword.
    /// </summary>
    public string MobileDatabasePassword
    {
        get => _mobileDatabasePassword;
        set
        {
            SetProperty(ref _mobileDatabasePassword, value);
            _mobileSyncModel.SetPassword(value);
            SyncStartPagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MobileDatabasePassword)));
        }
    }

    /// <summary>
    /// Has no backing field here; the id lives in the sync model's BaseFormular, so the id and
    /// SyncBaseFormularName are set separately.
    /// </summary>
    public Guid? SyncBaseFormularId
    {
        get => _mobileSyncModel.BaseFormular;
        set
        {
            _mobileSyncModel.BaseFormular = value;
            SyncStartPagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SyncBaseFormularId)));
        }
    }

    public string SyncBaseFormularName
    {
        get => _syncBaseFormularName;
        set
        {
            SetProperty(ref _syncBaseFormularName, value);
            SyncStartPagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SyncBaseFormularName)));
        }
    }


    public bool SyncIsFinished
    {
        get => _syncIsFinished;
        set
        {
            SetProperty(ref _syncIsFinished, value);
            SyncStartPagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SyncIsFinished)));
        }
    }

    public bool SyncIsRunning
    {
        get => _syncIsRunning;
        set
        {
            SetProperty(ref _syncIsRunning, value);
            SyncStartPagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SyncIsRunning)));
        }
    }

    /// <summary>
    /// The getter also requires CanDoFileSync, so a stored true reads as false when file sync is
    /// not allowed; the setter drops true in that case but always stores false.
    /// </summary>
    public bool IsFileSync
    {
        get => CanDoFileSync && _isFileSync;
        set
        {
            if (value && !CanDoFileSync)
            {
                return;
            }
            SetProperty(ref _isFileSync, value);
            SyncWelcomePagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFileSync)));
        }
    }


    public bool SyncWithExistingFile
    {
        get => _syncWithExistingFile;
        set
        {
            SetProperty(ref _syncWithExistingFile, value);
            ServerSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SyncWithExistingFile)));
        }
    }

    public string FileSyncMobileDatabaseName
    {
        get => _fileSyncMobileDatabaseName;
        set
        {
            SetProperty(ref _fileSyncMobileDatabaseName, value);
            ServerSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FileSyncMobileDatabaseName)));
        }
    }

    public string FileSyncFolderOrFile
    {
        get => _fileSyncFolderOrFile;
        set
        {
            SetProperty(ref _fileSyncFolderOrFile, value);
            ServerSettingsPropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FileSyncFolderOrFile)));
        }
    }

    public bool CanDoFileSync
    {
        get => _canDoFileSync;
        set => SetProperty(ref _canDoFileSync, value);
    }

    /// <summary>
    /// Stored on the sync model, which exports with it; the handshake and StartFileSync save it as
    /// JSON for the next session.
    /// </summary>
    public ContainerListFilter ExportFilter
    {
        get => _mobileSyncModel.ExportFilter;
        set
        {
            _mobileSyncModel.ExportFilter = value;
            SyncWelcomePagePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ExportFilter)));
        }

    }

    /// <summary>
    /// Throws when a server already exists; StopServer must run first, and SelectedIpAddress must
    /// parse as an IP address or IPAddress.Parse throws.
    /// </summary>
    public void StartServer()
    {
        if (_server != null)
        {
            throw new InvalidOperationException("TCP server is already running");
        }

        _server = new BraviVio(IPAddress.Parse(SelectedIpAddress), TcpServerPort);
        _server.StartServer();

        // Called with each string received from the device; it drives progress text and the
        // timeout timer, while the answer function below builds the replies.
        _server.SetStringReceivedFunction(receivedValue =>
        {
            if (receivedValue.Contains("<GetSyncXML>"))
            {
                _mobileSyncModel.ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.SyncStepTransferToMobileDevice, true);
            }
            else if (receivedValue.Contains("<xmlBackup"))
            {
                // The first backup chunk starts a session: fresh flags, a new five-minute timeout
                // timer and a new reset event.
                _mobileSyncHasTimeouted = false;
                _ignoreTimeoutCheck = false;
                _mobileSyncTimeoutTimer = new Timer(ReceiveTimeoutMs)
                {
                    AutoReset = false,
                    Enabled = false
                };
                _mobileSyncTimeoutTimer.Elapsed += MobileSyncTimeoutElapsed;

                _wiFiSyncResetEvent = new ManualResetEvent(false);
                // The task body restarts the timeout, publishes the task to the sync model, then
                // blocks until SyncXMLReceived or a timeout sets the event; a timeout adds an
                // error to the task.
                RunProgressTask(OldMobileSyncWizardViewResource.SyncTaskName, PsrAction.V7Sync, PsrActionType.None,
                    task =>
                    {
                        _mobileSyncTimeoutTimer.Stop();
                        _mobileSyncTimeoutTimer.Start();

                        _mobileSyncModel.ProgressTask = task;
                        _wiFiSyncResetEvent.WaitOne();
                        if (_mobileSyncHasTimeouted)
                        {
                            task.AddError(OldMobileSyncWizardViewResource.MobileSyncTimeout, null, Guid.Empty);
                        }

                    },
                    new ProgressBehaviour()
                    {
                        ProgressInfoFormatString = OldMobileSyncWizardViewResource.ProgressMobileSyncFormat
                    }, 4);

                // RunProgressTask runs the body elsewhere, so this polls every 10 ms until the
                // body has stored the task, so the progress text below reaches it.
                while (_mobileSyncModel.ProgressTask == null)
                {
                    Thread.Sleep(10);
                }

                SyncIsRunning = true;
                _mobileSyncModel.ProgressTask?.SetProgressInfo(OldMobileSyncWizardViewResource.SyncStepReceivingData, true);
            }

            // Every received string restarts the timeout once a timer exists, including the chunk
            // that just created it.
            if (_mobileSyncTimeoutTimer != null)
            {
                _mobileSyncTimeoutTimer.Stop();
                _mobileSyncTimeoutTimer.Start();
            }
        });

        // Maps each device request to a reply string; requests matching no branch get an empty
        // answer.
        _server.SetGetAnswerFunction(request =>
        {
            if (request.StartsWith("<device>"))
            {
                // Raising None first clears any error shown for an earlier attempt.
                RaiseShowErrorMessageEvent(JalrotorExceptionCode.None);

                // A second device that connects while a sync runs is turned away.
                if (SyncIsRunning)
                {
                    return "<SyncCancel>";
                }

                if (SyncBaseFormularId.IsNullOrEmpty())
                {
                    RaiseShowErrorMessageEvent(JalrotorExceptionCode.MobileSyncNoBaseFormular);

                    return "<SyncCancel>";
                }

                // Cleared so a new backup never appends to one left from an earlier session.
                _mobileSyncModel.BackupXml = "";
                try
                {
                    var deviceInfo = _mobileSyncModel.ParseDeviceInformation(request);

                    var accept = true;
                    if (_askForDeviceFunc != null)
                    {
                        // The device prompt runs through RunOnUiThread and its result decides
                        // whether the device is accepted.
                        RunOnUiThread(() => accept = _askForDeviceFunc(deviceInfo));
                    }

                    if (accept) // user has accepted device
                    {
                        // Update options with current sync mode, selected IP and port
                        Session.OptionHandler.UpdateOption(typeof(MtoOptionInteger), "LastMobileSyncMode", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, 1, Session.CurrentUserId);
                        Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LastMobileSyncIp", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, SelectedIpAddress, Session.CurrentUserId);
                        Session.OptionHandler.UpdateOption(typeof(MtoOptionInteger), "LastMobileSyncPort", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, TcpServerPort, Session.CurrentUserId);
                        // Update option with last used formular id
                        Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LastMobileSyncBaseFormular", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, SyncBaseFormularId?.ToString(), Session.CurrentUserId);
                        // Update last used filter
                        Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "MobileSyncExportFilter", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, JsonSerializer.SerializeObject(_mobileSyncModel.ExportFilter), Session.CurrentUserId);

                        // Settings are saved only once a device is accepted; mode 1 marks network
                        // sync, as opposed to 2 for file sync.
                        return "<connect>2</connect>";
                    }

                    // The user declined the device.
                    return "<SyncCancel>";
                }
                catch (JalrotorException ex) when (ex.ExceptionCode == JalrotorExceptionCode.MobileSyncWrongPassword)
                {
                    // Only the wrong-password error is turned into a reply; other exceptions leave
                    // this function.
                    RaiseShowErrorMessageEvent(JalrotorExceptionCode.MobileSyncWrongPassword);
                    return "<WrongPassword>";
                }
            }

            // The device confirmed it received the result: timeouts are suppressed, the waiting
            // task is released and teardown runs 500 ms later, after StartImport is sent.
            if (request.Contains("<SyncXMLReceived>"))
            {
                _ignoreTimeoutCheck = true;
                _wiFiSyncResetEvent?.Set();
                _timerReady.Start();
                return "<StartImport>";
            }

            // Polled while the sync runs; the 100 ms sleep slows the polling, and with passwords
            // at 12 of 40 the reply is SyncRun with title, pos 12 and max 40.
            if (request.Contains("<SyncCheck>"))
            {
                _ignoreTimeoutCheck = false;

                string answer;
                if (string.IsNullOrWhiteSpace(_syncXml))
                {
                    Thread.Sleep(100);
                    answer = "<SyncRun><title>{0}</title><pos>{1}</pos><max>{2}</max></SyncRun>";

                    var title = _mobileSyncModel.CurrentDataType switch
                    {
                        JalrotorEntityObjectType.EntityObjectTypePassword => OldMobileSyncWizardViewResource.SyncStateDataTypePasswords,
                        JalrotorEntityObjectType.EntityObjectTypeFormular => OldMobileSyncWizardViewResource.SyncStateDataTypeFormulars,
                        JalrotorEntityObjectType.EntityObjectTypePolicy => OldMobileSyncWizardViewResource.SyncStateDataTypePolicies,
                        _ => OldMobileSyncWizardViewResource.SyncStateDataTypeUnknown
                    };

                    title = string.Format(OldMobileSyncWizardViewResource.SyncStateStr, title);

                    // The localized title is encoded because it is inserted into XML and may
                    // contain an ampersand or umlauts.
                    answer = string.Format(answer, XmlEncodeEx(title), _mobileSyncModel.CurrentTypeActual, _mobileSyncModel.CurrentTypeMax);
                }
                else
                {
                    answer = "<SyncReady>";
                }

                return answer;
            }

            // The timeout stays suppressed while the device receives the result XML, until the
            // send-finished callback clears it.
            if (request.Contains("<GetSyncXML>"))
            {
                _sendingExportedXml = true;
                _ignoreTimeoutCheck = true;
                return _syncXml;
            }

            // A chunk with the opening backup tag starts a new buffer and marks the backup as in
            // progress; later chunks are appended while BackupInit holds.
            if (request.Contains("<xmlBackup"))
            {
                _mobileSyncModel.BackupInit = true;
                _mobileSyncModel.SyncRunning = false;
                _mobileSyncModel.BackupXml = request;
            }
            else if (_mobileSyncModel.BackupInit)
            {
                _mobileSyncModel.BackupXml += request;
            }

            // The closing tag ends the backup; the sync starts 500 ms later on the run timer so
            // SyncStart is returned at once, and a chunk holding both tags passes both checks.
            if (request.Contains("</xmlBackup>"))
            {
                _mobileSyncModel.BackupInit = false;
                _timerRunSync.Start();
                return "<SyncStart>";
            }

            return "";
        });

        // Once the result XML is sent, the timeout check applies again until the device confirms
        // receipt.
        _server.SetSendFinishedFunction(() =>
        {
            if (_sendingExportedXml)
            {
                _sendingExportedXml = false;
                _ignoreTimeoutCheck = false;
            }
        });
    }

    /// <summary>
    /// Does nothing without a server; clearing the field lets StartServer run again.
    /// </summary>
    public void StopServer()
    {
        if (_server == null)
        {
            return;
        }

        _server.StopServer();
        _server = null;
    }

    /// <summary>
    /// Returns at once unless file sync is both allowed and chosen; the task count passed below
    /// depends on whether an existing file is reused.
    /// </summary>
    public void StartFileSync()
    {
        if (!IsFileSync)
        {
            return;
        }

        _fileSyncResetEvent = new ManualResetEvent(false);
        RunProgressTask(OldMobileSyncWizardViewResource.FileSyncTaskName, PsrAction.V7Sync, PsrActionType.None,
            task =>
            {
                _mobileSyncModel.ProgressTask = task;
                _fileSyncResetEvent.WaitOne();
            },
            new ProgressBehaviour()
            {
                ProgressInfoFormatString = OldMobileSyncWizardViewResource.ProgressMobileFileSyncFormat
            }, SyncWithExistingFile ? 5 : 3);

        // Waits until the task body has stored the task on the sync model, since that body runs
        // elsewhere.
        while (_mobileSyncModel.ProgressTask == null)
        {
            Thread.Sleep(10);
        }

        // Update option with current sync mode
        Session.OptionHandler.UpdateOption(typeof(MtoOptionInteger), "LastMobileSyncMode", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, 2, Session.CurrentUserId);
        // Update option with last used formular id
        Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "LastMobileSyncBaseFormular", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, SyncBaseFormularId?.ToString(), Session.CurrentUserId);
        // Update last used filter
        Session.OptionHandler.UpdateOption(typeof(JalrotorOptionString), "MobileSyncExportFilter", "OptionCategoryMobileSync", JalrotorOptionGroup.OptionGroupUserRights, JsonSerializer.SerializeObject(_mobileSyncModel.ExportFilter), Session.CurrentUserId);

        // Subscribed before StartFileSync so that a finish raised during that call still releases
        // the waiting task.
        _mobileSyncModel.OnSyncFinished += (sender, _) => _fileSyncResetEvent.Set();
        _mobileSyncModel.StartFileSync(SyncWithExistingFile, FileSyncFolderOrFile, FileSyncMobileDatabaseName);
    }

    #region Private Functions

    /// <summary>
    /// The ampersand is replaced first so the ampersands of the entities added after it are not
    /// escaped again; for example "Größe &amp; Maß" becomes "Gr&amp;#246;&amp;#223;e &amp;amp;
    /// Ma&amp;#223;".
    /// </summary>
    private string XmlEncodeEx(string sText)
    {
        sText = sText.Replace("&", "&amp;");
        sText = sText.Replace("Ä", "&#196;");
        sText = sText.Replace("Ö", "&#214;");
        sText = sText.Replace("Ü", "&#220;");

        sText = sText.Replace("ä", "&#228;");
        sText = sText.Replace("ö", "&#246;");
        sText = sText.Replace("ü", "&#252;");
        return sText.Replace("ß", "&#223;");
    }

    /// <summary>
    /// Reverses the entity replacements made by XmlEncodeEx, with the ampersand handled first.
    /// </summary>
    private string XmlDecodeEx(string sText)
    {
        sText = sText.Replace("&amp;", "&");
        sText = sText.Replace("&#196;", "Ä");
        sText = sText.Replace("&#214;", "Ö");
        sText = sText.Replace("&#220;", "Ü");
        sText = sText.Replace("&#228;", "ä");
        sText = sText.Replace("&#246;", "ö");
        sText = sText.Replace("&#252;", "ü");
        return sText.Replace("&#223;", "ß");
    }

    /// <summary>
    /// Storing a non-empty result makes the next SyncCheck answer SyncReady and GetSyncXML return
    /// this XML.
    /// </summary>
    private void MobileSyncFinished(object sender, string syncResult)
    {
        _syncXml = syncResult;
    }

    /// <summary>
    /// Runs on the timer thread, after SyncStart is returned, and syncs against the backup
    /// collected from the chunks.
    /// </summary>
    private void SyncTimerRunElapsed(object sender, ElapsedEventArgs args)
    {
        _mobileSyncModel.SyncRunning = true;
        _timerRunSync.Enabled = false;
        _mobileSyncModel.RunMobileSync(_mobileSyncModel.BackupXml);
    }

    /// <summary>
    /// Ends the session once the device confirmed receipt: the server stops, the page flags switch
    /// to finished and the sync model is disposed and released.
    /// </summary>
    private void SyncTimerReadyElapsed(object sender, ElapsedEventArgs args)
    {
        StopServer();

        ShowDeviceInformation = false;

        SyncIsRunning = false;
        SyncIsFinished = true;

        _timerReady.Enabled = false;
        _mobileSyncModel.Dispose();
        _mobileSyncModel = null;
    }

    /// <summary>
    /// While the client is waiting on the device, an elapsed timer only starts another five-minute
    /// period; otherwise the session is torn down like a finished one.
    /// </summary>
    private void MobileSyncTimeoutElapsed(object sender, ElapsedEventArgs args)
    {
        if (_ignoreTimeoutCheck)
        {
            _mobileSyncTimeoutTimer.Stop();
            _mobileSyncTimeoutTimer.Start();
        }
        else
        {
            _mobileSyncTimeoutTimer.Stop();
            _mobileSyncTimeoutTimer.Elapsed -= MobileSyncTimeoutElapsed;
            _mobileSyncTimeoutTimer = null;

            // The timeout flag is set before the event is released so the waiting task body sees
            // it and adds its error.
            _mobileSyncHasTimeouted = true;

            StopServer();
            ShowDeviceInformation = false;

            SyncIsRunning = false;
            SyncIsFinished = true;

            _mobileSyncModel.Dispose();
            _mobileSyncModel = null;

            _wiFiSyncResetEvent.Set();
        }
    }

    /// <summary>
    /// Lets the wizard show an error code; None clears one.
    /// </summary>
    private void RaiseShowErrorMessageEvent(JalrotorExceptionCode exCode)
    {
        ShowErrorMessage?.Invoke(this, exCode);
    }

    #endregion
}
