/*
 * Drives the editing tab for a single system task. A SystemTaskModel is built either from a passed
 * task object (the new-task constructor) or from an id, and the tab shows header and footer views.
 * It exposes the Edit, Save, Discard, Close and Rights ribbon actions, whose enablement methods
 * depend on IsReadonly. Initialize loads the task asynchronously and then fills model state that
 * differs by task type: offline view export, report, Active Directory sync, discover service and
 * Desaster HTML web viewer. For discover service tasks, checkbox properties and the toggle helpers
 * keep the WMI and AD instruction lists in step with each other. Edits reach the document host
 * through IsSystemTaskChanged, which Save and DiscardChanges reset.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using DraviTro;
using DraviTro.Enums;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.Ribbon;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.DiscoveryService;
using PsrWpfClient.ViewModel.Report;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Controls;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;

namespace PsrWpfClient.ViewModel.SystemTasks
{
  /// <summary>
  /// Puts this view model's ribbon actions on the start page, in the two groups named by the
  /// PsrRibbonItem attributes on Edit, Save, Close, Discard and Rights.
  /// </summary>
  [PsrRibbonPage("PageStart", 0, "GroupEdit", "GroupRights")]
  public class SystemTaskEditViewModel : PsrViewModelBase, IDocumentBase
  {
    /// <summary>
    /// Id of the task shown in this tab. DocumentId is built from it, so an empty id gives a null
    /// DocumentId.
    /// </summary>
    private readonly Guid _systemTaskId;
    private readonly IDocumentOperations _documentOperations;
    /// <summary>
    /// Created only for discover service tasks, in InitializeSearchViewModel. For other task types
    /// it stays null, which is why SearchContainer calls Search through a null-conditional.
    /// </summary>
    private DataSearchViewModel _searchContainerViewModel;
    /// <summary>
    /// Set to true once the freshly generated private key has been written to a file. While a new
    /// RSA key exists and this is still false, Save refuses to persist a Desaster HTML web viewer
    /// task.
    /// </summary>
    private bool _hasSavedDesasterWebViewerPrivateKey;
    private DataFooterViewModel _dataFooterViewModel;
    private string _intervalDescription;
    private Dictionary<bool, string> _statusDictionary;
    private string _selectedServerComputerName;
    /// <summary>
    /// Caches the license check; it stays null until LicenseAllowsLightUsers is first read, and the
    /// session is queried only once.
    /// </summary>
    private bool? _licenseAllowsLightUsers;
    private List<JalrotorOrganisationUnitUserType> _allUserTypes;
    /// <summary>
    /// Backing fields for the four discovery checkboxes. The user account and Active Directory
    /// flags work the other way round: true means the standalone instruction is left out of the
    /// instruction list.
    /// </summary>
    private bool _isServiceWmiInstructionConfigured;
    private bool _isUserAccountWmiInstructionWithServicesConfigured;
    private bool _isActiveDirectoryUserInstructionWithServicesConfigured;
    private bool _isScheduledJobWmiInstructionConfigured;
    private PsrDelegateCommand _intervalConfigurationCommand;
    private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;
    private PsrDelegateCommand _editFilterCommand;
    private PsrDelegateCommand _createNewReportCommand;
    private PsrDelegateCommand _searchContainerCommand;
    private PsrDelegateCommand _addSystemTaskServerCommand;
    private PsrDelegateCommand _removeSystemTaskServerCommand;
    private PsrDelegateCommand _selectedServerChangedCommand;
    private PsrDelegateCommand _saveDesasterPrivateKeyCommand;
    private PsrDelegateCommand _addWmiInstructionsCommand;
    private PsrDelegateCommand _removeWmiInstructionsCommand;
    private PsrDelegateCommand _wmiInstructionSelectionChangedCommand;
    /// <summary>
    /// One dialog service is shared by the credential container search and the WMI class selection.
    /// Their callbacks close it, and Dispose releases it.
    /// </summary>
    private readonly WpfUiWindowDialogService _dialogWindow = new WpfUiWindowDialogService();
    /// <summary>
    /// Template instructions that the toggle helpers add to the model's lists. The instances
    /// themselves are added, so each list holds at most one of each through these paths. Initialize
    /// also seeds new tasks with the service template.
    /// </summary>
    private readonly WmiInstruction _serviceWmiInstruction = new WmiInstruction() { WmiClass = WmiClass.Win32Service, SelectedFields = new List<string>() { "StartName", "Description", "DisplayName" }, DisplayName = DiscoveryServiceListModel.GetDisplayTextOfWmiClass(WmiClass.Win32Service) };
    /// <summary>
    /// The filter restricts the user account query to local accounts only.
    /// </summary>
    private readonly WmiInstruction _userAccountWmiInstruction = new WmiInstruction() { WmiClass = WmiClass.WindowsUserAccount, SelectedFields = new List<string>() { "Name", "Caption", "PasswordChangeable", "PasswordExpires", "PasswordRequired", "Disabled", "Lockout", "Description", "InstallDate", "FullName" }, Filter = "LocalAccount = 1", DisplayName = DiscoveryServiceListModel.GetDisplayTextOfWmiClass(WmiClass.WindowsUserAccount) };
    private readonly WmiInstruction _scheduledJobWmiInstruction = new WmiInstruction() { WmiClass = WmiClass.Win32ScheduledJob, SelectedFields = new List<string>(), DisplayName = DiscoveryServiceListModel.GetDisplayTextOfWmiClass(WmiClass.Win32ScheduledJob) };
    /// <summary>
    /// Active Directory counterpart of the WMI templates. ToggleActiveDirectoryDefaultInstruction
    /// adds it only for AdClass.User.
    /// </summary>
    private readonly AdInstruction _activeDirectoryUserInstruction = new AdInstruction() { AdClass = AdClass.User, SelectedFields = new List<string>() { "samaccountname", "name", "distinguishedname" }, DisplayName = DiscoveryServiceListModel.GetDisplayTextOfAdClass(AdClass.User) };
    private double _scale = 100.0;

    /// <summary>
    /// Constructor for a task object handed in by the caller. Rights are checked before the model
    /// initializes. The task is then forced active, and its interval is replaced by a fresh
    /// MtoIntervalHours built from the current time. The tab enters edit mode when the user may
    /// edit and the edit-after-opening option is on, or in any case when the model reports a new
    /// task. For example, a new task with EditTabAfterOpening off still opens editable, because of
    /// the `(A &amp;&amp; B) || C` grouping.
    /// </summary>
    public SystemTaskEditViewModel(IDocumentOperations documentOperations, SystemTaskBase systemTask)
      : base(new Guid?())
    {
      if (documentOperations == null)
        throw new ArgumentNullException(nameof (documentOperations));
      if (systemTask == null)
        throw new ArgumentNullException(nameof (systemTask));
      // The model receives SystemTaskHasChanged as its change callback. That callback checks Model
      // for null because it may run before this property is assigned.
      this.Model = new SystemTaskModel(true, systemTask, this.SystemTaskHasChanged);
      this.Model.DataRightWriteLost = this.DataRightWriteLost;
      this.Model.CheckSystemTaskRights();
      this.Model.Initialize();
      systemTask.Active = true;
      // The fresh interval object supplies the task's IntervalData, its IntervalType and the
      // initial description text, so all three stay consistent with each other.
      MtoIntervalHours intervalHours = new MtoIntervalHours(DateTime.Now);
      IntervalBinding intervalBinding = new IntervalBinding(intervalHours, this.Model.IsNewSystemTask);
      systemTask.IntervalData = intervalHours.GetIntervalConfiguration();
      systemTask.IntervalType = intervalHours.IntervalType;
      this.IntervalDescription = intervalBinding.GetDescription();
      this._systemTaskId = systemTask.Id;
      this._documentOperations = documentOperations;
      this.DataHeaderViewModel = new DataHeaderViewModel(false, this._documentOperations);
      this.DataHeaderViewModel.ChangeData(systemTask);
      this.CreateDataFooter();
      this.AddTabDocumentOptions(systemTask.Id, documentOperations);
      if (this.Model.UserCanEdit && OptionWpfHelper.EditTabAfterOpening || this.Model.IsNewSystemTask)
        this.Edit();
      // Subscribes to removal events so the tab switches to the no-access view when this task is
      // removed.
      CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskBase>(this.OnSystemTaskRemoved);
    }

    /// <summary>
    /// Constructor for an existing task known only by id; the data itself is loaded later in
    /// Initialize. Unlike the other constructor it leaves the interval untouched. When edit mode is
    /// not entered, it explicitly marks the model read-only.
    /// </summary>
    public SystemTaskEditViewModel(IDocumentOperations documentOperations, Guid systemTaskId)
      : base(new Guid?())
    {
      if (documentOperations == null)
        throw new ArgumentNullException(nameof (documentOperations));
      this.Model = new SystemTaskModel(false, systemTaskId, this.SystemTaskHasChanged);
      this.Model.DataRightWriteLost = this.DataRightWriteLost;
      this.Model.CheckSystemTaskRights();
      this.Model.Initialize();
      this._systemTaskId = systemTaskId;
      this._documentOperations = documentOperations;
      this.DataHeaderViewModel = new DataHeaderViewModel(false, this._documentOperations);
      this.DataHeaderViewModel.ChangeData(this.Model.SystemTask);
      this.CreateDataFooter();
      this.AddTabDocumentOptions(systemTaskId, documentOperations);
      if (this.Model.UserCanEdit && OptionWpfHelper.EditTabAfterOpening)
        this.Edit();
      else
        this.Model.IsReadonly = true;
      CurrentSession.Aggregators?.SubscribeRemoveEvent<SystemTaskBase>(this.OnSystemTaskRemoved);
    }

    /// <summary>
    /// Switches the model into edit mode. For existing tasks it retitles the tab with the
    /// edit-title format, then refreshes command states and the IsReadonly binding, because
    /// IsReadonly is derived from the model and raises no change of its own.
    /// </summary>
    [PsrRibbonItem("GroupEdit", nameof (Edit), "ImageSystemTaskEdit", 0, true)]
    public void Edit()
    {
      this.Model.EditSystemTask();
      if (!this.Model.IsNewSystemTask && this.Model.SystemTask != null)
        this.Rename(this.Model.SystemTask.Name, string.Format(SystemTaskEditViewResource.SystemTaskEditTitle, this.Model.SystemTask.Name));
      this.UpdateCommandCanExecute();
      this.RaisePropertyChanged<bool>(() => this.IsReadonly);
    }

    [PsrRibbonItem("GroupEdit", nameof (Close), "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
    public void Close() => this._documentOperations?.CloseDocument(this);

    /// <summary>
    /// Save runs as async void, so every exception is handled in its catch block and the finally
    /// block closes any popup on every exit path, early returns included. The order is: show
    /// validation errors, require a saved private key for a new Desaster key, copy the server
    /// names, run a connection test for discover service tasks, persist, then reset the tab state.
    /// </summary>
    [PsrRibbonItem("GroupEdit", nameof (Save), "ImageSystemTaskCheck", 0, true, KeyGesture = "CTRL+S")]
    public async void Save()
    {
      try
      {
        // Validation errors are listed and nothing is saved.
        if (this.Model.HasErrors)
        {
          ErrorListHelper.ShowErrorList(this.Model.GetAllErrors.Select(e => new ErrorListItem()
          {
            ErrorText = e
          }).ToList(), SystemTaskEditViewResource.PlausibilitySystemTaskCannotBeSavedTitle);
        }
        else
        {
          // Blocks saving while a newly generated Desaster key pair exists but its private key has
          // not been written out through SaveDesasterPrivateKey.
          if (this.Model.SystemTask.SystemTaskType == JalrotorSystemTaskType.SystemTaskDesasterHtmlWebViewer && this.Model.NewDesasterHtmlWebViewerRsa != null && !this._hasSavedDesasterWebViewerPrivateKey)
          {
            JalrotorMessageBoxHelper.ShowDialog(SystemTaskEditViewResource.NeedToSaveDesasterPrivateKey, JalrotorMessageBoxViewResource.Warning, messageBoxImage: MessageBoxImage.Exclamation);
            return;
          }
          // The bound server name collection is copied into the task just before persisting, so
          // edits to the list reach the server only through Save.
          this.Model.SystemTask.AllowedExecuteServerComputerNames = this.Model.ServerComputerNames.ToList();
          if (this.Model.SystemTask.SystemTaskType == JalrotorSystemTaskType.SystemTaskDiscoverService)
          {
            // Shows an endless progress popup while the Active Directory connection test runs off
            // the UI thread through LoadAsync. Even if the test fails, the user may still choose
            // to save.
            ProgressBarViewModel progressBarViewModel = new ProgressBarViewModel();
            progressBarViewModel.ShowEndless(SystemTaskEditViewResource.ConnectionTestInProgress);
            App.Client.ShowPopup(progressBarViewModel, ContentLocation.CenterOwner);
            Exception exception = null;
            // The out parameter writes into the captured local variable, which is read after the
            // await to prefix the warning with the error text.
            bool connectionSuccessful = await this.Model.LoadAsync<bool>(() => this.Model.TestActiveDirectoryConnection(out exception));
            App.Client.ClosePopup();
            if (connectionSuccessful)
            {
              JalrotorMessageBoxHelper.ShowDialog(SystemTaskEditViewResource.ConnectionTestSuccessful, SystemTaskEditViewResource.TestConnection, messageBoxImage: MessageBoxImage.Asterisk);
            }
            else
            {
              string warningText = SystemTaskEditViewResource.ConnectionTestIgnore;
              if (exception != null)
                warningText = ExceptionHelper.GetExceptionText(exception) + Environment.NewLine + warningText;
              bool? answer = JalrotorMessageBoxHelper.ShowDialog(warningText, SystemTaskEditViewResource.TestConnection, MessageBoxImage.Exclamation, MessageBoxButton.YesNo, OptionWpfHelper.ApplicationUiScale, (string) null, (string) null);
              // Any answer other than Yes, including a dialog closed without an answer (null),
              // aborts the save.
              if (answer != true)
                return;
            }
          }
          // After persisting, the changed flag is cleared and the tab is renamed with the plain
          // task name instead of the edit title.
          this.Model.SaveSystemTask();
          this.IsSystemTaskChanged = false;
          this.Rename(this.Model.SystemTask.Name, this.Model.SystemTask.Name);
          this.UpdateHeader();
          if (OptionWpfHelper.CloseTabAfterSaving)
            this.Close();
          // The footer is rebuilt even when the tab was just closed. Edit mode is left only when
          // the tab stays open.
          this.CreateDataFooter();
          if (!OptionWpfHelper.CloseTabAfterSaving)
          {
            this.Model.QuitEditMode();
            this.UpdateCommandCanExecute();
          }
          this.RaisePropertyChanged<bool>(() => this.IsReadonly);
        }
      }
      catch (Exception ex)
      {
        // A PolicyViolation carries the violations as inner exceptions, and each one
        // becomes its own entry in the error list.
        if (ex is JalrotorAggregateException aggregateException && aggregateException.ExceptionCode == JalrotorExceptionCode.PolicyViolation)
        {
          ErrorListHelper.ShowErrorList(((AggregateException) ex).InnerExceptions.Select(e => new ErrorListItem()
          {
            ErrorText = ExceptionHelper.GetExceptionText(e)
          }).ToList(), SystemTaskEditViewResource.PolicyCheckTitle);
        }
        else
        {
          ExceptionNotificationHelper.ShowMessage(ex);
          // DBItemNotActive marks the data as no longer active for this document.
          if (ex is JalrotorException mtoException && mtoException.ExceptionCode == JalrotorExceptionCode.DBItemNotActive)
            this._documentOperations.SetDataNotActive(this, true);
        }
      }
      finally
      {
        // Also runs after the early returns above, so ClosePopup is called even when no popup was
        // shown.
        App.Client.ClosePopup();
      }
    }

    /// <summary>
    /// Passes forceDiscard false, so the user is asked before pending edits are thrown away.
    /// </summary>
    [PsrRibbonItem("GroupEdit", nameof (Discard), "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
    public void Discard() => this.DiscardChanges(false);

    /// <summary>
    /// A new task has no rights page yet, so the action does nothing. Otherwise the rights view
    /// opens as a separate document.
    /// </summary>
    [PsrRibbonItem("GroupRights", nameof (Rights), "ImageReleaseMulti", 0, false)]
    public void Rights()
    {
      if (this.Model.IsNewSystemTask)
        return;
      DataRightViewModel documentContent = new DataRightViewModel(this.Model.SystemTask, this._documentOperations);
      this._documentOperations.AddDocument(DataRightModel.GetDisplayName(this.Model.SystemTask), DataRightModel.GetDisplayHeader(this.Model.SystemTask), documentContent, false, true, false, true);
    }

    /// <summary>
    /// In read-only mode Edit reports UserCanEdit, while Save and Discard report null. In edit mode
    /// this is reversed: Edit and Close report null. Close and Discard share the ESC gesture, and
    /// exactly one of them is non-null at any time.
    /// </summary>
    public bool? EditEnabled() => this.IsReadonly ? new bool?(this.Model.UserCanEdit) : null;

    public bool? CloseEnabled() => this.IsReadonly ? true : null;

    public bool? SaveEnabled() => this.IsReadonly ? null : new bool?(this.Model.UserCanEdit);

    public bool? DiscardEnabled() => this.IsReadonly ? null : true;

    public bool? RightsEnabled() => !this.Model.IsNewSystemTask;

    public SystemTaskModel Model { get; }

    /// <summary>
    /// Disposes the previous footer before replacing it. When the model hides the footer, the
    /// property becomes null. Called after loading and after saving so the created and
    /// last-modified details match the current task.
    /// </summary>
    private void CreateDataFooter()
    {
      this.DataFooterViewModel?.Dispose();
      if (!this.Model.IsFooterVisible)
      {
        this.DataFooterViewModel = null;
      }
      else
      {
        this.DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.CreatedAndLastModified, this._documentOperations);
        this.DataFooterViewModel.Initialize();
        this.DataFooterViewModel.ChangeData(this.Model.SystemTask);
      }
    }

    public DataFooterViewModel DataFooterViewModel
    {
      get => this._dataFooterViewModel;
      set => this.SetProperty<DataFooterViewModel>(ref this._dataFooterViewModel, value, () => this.DataFooterViewModel);
    }

    public bool IsReadonly => this.Model.IsReadonly;

    /// <summary>
    /// Set-only. It forwards the value to the host's editing state, which DiscardChanges later
    /// reads through DocumentIsEditing.
    /// </summary>
    private bool IsSystemTaskChanged
    {
      set => this._documentOperations?.SetDocumentEditingState(this, value);
    }

    public DataHeaderViewModel DataHeaderViewModel { get; }

    /// <summary>
    /// Concatenates the runtime type name with the id in its default hyphenated form. For example,
    /// an id of all ones becomes the type name followed by ffffffff-ffff-ffff-ffff-ffffffffffff. An
    /// empty id yields null.
    /// </summary>
    public string DocumentId => !(this._systemTaskId == Guid.Empty) ? this.GetType()?.ToString() + Convert.ToString(this._systemTaskId) : null;

    public ImageSource TabImage => Application.Current.FindResource("ImageSystemTaskMulti") as ImageSource;

    /// <summary>
    /// Unlike the other setters, this raises the change notification even when the value is
    /// unchanged.
    /// </summary>
    public double Scale
    {
      get => this._scale;
      set
      {
        this._scale = value;
        this.RaisePropertyChanged<double>(() => this.Scale);
      }
    }

    public string IntervalDescription
    {
      get => this._intervalDescription;
      set => this.SetProperty<string>(ref this._intervalDescription, value, () => this.IntervalDescription);
    }

    /// <summary>
    /// Built on first access: true maps to the active label and false to the inactive label.
    /// </summary>
    public Dictionary<bool, string> StatusDictionary
    {
      get
      {
        if (this._statusDictionary == null)
          this._statusDictionary = new Dictionary<bool, string>()
          {
            {
              true,
              SystemTaskEditViewResource.StatusActive
            },
            {
              false,
              SystemTaskEditViewResource.StatusInactive
            }
          };
        return this._statusDictionary;
      }
    }

    public bool UserCanAddTag => this.Model.UserCanAddTag();

    public string SelectedServerComputerName
    {
      get => this._selectedServerComputerName;
      set => this.SetProperty<string>(ref this._selectedServerComputerName, value, () => this.SelectedServerComputerName);
    }

    public bool LicenseAllowsLightUsers
    {
      get
      {
        if (this._licenseAllowsLightUsers.HasValue)
          return this._licenseAllowsLightUsers.Value;
        this._licenseAllowsLightUsers = new bool?(OrganisationUnitHelper.LicenseAllowsLightClientUsers(App.Client.SessionId));
        return this._licenseAllowsLightUsers.GetValueOrDefault();
      }
    }

    /// <summary>
    /// Lists every enum value in the order Enum.GetValues returns them, which is sorted by
    /// underlying value, and caches the list after the first call.
    /// </summary>
    public List<JalrotorOrganisationUnitUserType> AllUserTypes => this._allUserTypes ?? (this._allUserTypes = Enum.GetValues(typeof (JalrotorOrganisationUnitUserType)).Cast<JalrotorOrganisationUnitUserType>().ToList());

    /// <summary>
    /// SetProperty returns false when the value did not change, so the instruction list is touched
    /// only on a real change. This setter has no read-only guard.
    /// </summary>
    public bool IsServiceWmiInstructionConfigured
    {
      get => this._isServiceWmiInstructionConfigured;
      set
      {
        if (!this.SetProperty<bool>(ref this._isServiceWmiInstructionConfigured, value, () => this.IsServiceWmiInstructionConfigured))
          return;
        this.ToggleWmiDefaultInstruction(WmiClass.Win32Service, value);
      }
    }

    /// <summary>
    /// Checked means local users of services are discovered through the model flag, so the
    /// standalone WindowsUserAccount instruction is removed; unchecked adds it back. In read-only
    /// mode the backing field does not change either, so the assignments Initialize makes are
    /// skipped for a tab that opens read-only.
    /// </summary>
    public bool IsUserAccountWmiInstructionWithServicesConfigured
    {
      get => this._isUserAccountWmiInstructionWithServicesConfigured;
      set
      {
        if (this.IsReadonly || !this.SetProperty<bool>(ref this._isUserAccountWmiInstructionWithServicesConfigured, value, () => this.IsUserAccountWmiInstructionWithServicesConfigured))
          return;
        this.ToggleWmiDefaultInstruction(WmiClass.WindowsUserAccount, !value);
        this.Model.DiscoveryLocalWindowsUsersOfServices = value;
      }
    }

    /// <summary>
    /// Same inverted scheme as the user account checkbox, applied to the Active Directory user
    /// instruction and the DiscoverAdUsersOfServices flag.
    /// </summary>
    public bool IsActiveDirectoryUserInstructionWithServicesConfigured
    {
      get => this._isActiveDirectoryUserInstructionWithServicesConfigured;
      set
      {
        if (this.IsReadonly || !this.SetProperty<bool>(ref this._isActiveDirectoryUserInstructionWithServicesConfigured, value, () => this.IsActiveDirectoryUserInstructionWithServicesConfigured))
          return;
        this.ToggleActiveDirectoryDefaultInstruction(AdClass.User, !value);
        this.Model.DiscoverAdUsersOfServices = value;
      }
    }

    public bool IsScheduledJobWmiInstructionConfigured
    {
      get => this._isScheduledJobWmiInstructionConfigured;
      set
      {
        if (!this.SetProperty<bool>(ref this._isScheduledJobWmiInstructionConfigured, value, () => this.IsScheduledJobWmiInstructionConfigured))
          return;
        this.ToggleWmiDefaultInstruction(WmiClass.Win32ScheduledJob, value);
      }
    }

    /// <summary>
    /// Looks up the first instruction of the given class. When adding, an existing match stops the
    /// add, so no duplicates arise, and only the three classes with templates can be added; any
    /// other class is ignored. When removing, the first match is removed, whether or not it is the
    /// template instance.
    /// </summary>
    private void ToggleWmiDefaultInstruction(WmiClass wmiClass, bool isChecked)
    {
      WmiInstruction existingInstruction = this.Model.DiscoveryServiceWmiInstructions.FirstOrDefault(w => w != null && w.WmiClass == wmiClass);
      if (isChecked)
      {
        if (existingInstruction != null)
          return;
        if (wmiClass == WmiClass.Win32Service)
        {
          this.Model.DiscoveryServiceWmiInstructions.Add(this._serviceWmiInstruction);
        }
        else
        {
          if (wmiClass != WmiClass.WindowsUserAccount)
          {
            if (wmiClass != WmiClass.Win32ScheduledJob)
              return;
            this.Model.DiscoveryServiceWmiInstructions.Add(this._scheduledJobWmiInstruction);
            return;
          }
          this.Model.DiscoveryServiceWmiInstructions.Add(this._userAccountWmiInstruction);
        }
      }
      else
      {
        if (existingInstruction == null)
          return;
        this.Model.DiscoveryServiceWmiInstructions.Remove(existingInstruction);
      }
    }

    /// <summary>
    /// Only AdClass.User has a template. A request to add any other class, or a class that is
    /// already present, does nothing.
    /// </summary>
    private void ToggleActiveDirectoryDefaultInstruction(AdClass adClass, bool isChecked)
    {
      AdInstruction existingInstruction = this.Model.ActiveDirectoryInstructions.FirstOrDefault(a => a != null && a.AdClass == adClass);
      if (isChecked)
      {
        if (existingInstruction != null || adClass != AdClass.User)
          return;
        this.Model.ActiveDirectoryInstructions.Add(this._activeDirectoryUserInstruction);
      }
      else
      {
        if (existingInstruction == null)
          return;
        this.Model.ActiveDirectoryInstructions.Remove(existingInstruction);
      }
    }

    public bool Prepare() => true;

    /// <summary>
    /// Runs as async void, so callers such as Refresh regain control at the first await. For
    /// existing tasks it loads the task; a null result shows the no-access view and skips
    /// everything else. Each type-specific section catches its own errors, so one failure still
    /// lets later sections run. The final reset of the changed flag undoes any change notifications
    /// raised by the setters along the way.
    /// </summary>
    public async void Initialize()
    {
      if (!this.Model.IsNewSystemTask)
      {
        try
        {
          SystemTaskBase systemTask = await this.Model.LoadAsync<SystemTaskBase>(this.Model.GetSystemTask);
          if (systemTask == null)
          {
            this._documentOperations?.ShowNoAccessView(this, true);
            return;
          }
          this.Model.ChangeSystemTask(systemTask);
          this.CreateDataFooter();
          // Rebuilds the interval description from the loaded interval data instead of the default
          // set in the constructor.
          IntervalBinding intervalBinding = new IntervalBinding(this.Model.SystemTask.IntervalData, this.Model.SystemTask.IntervalType, this.Model.IsNewSystemTask);
          this.IntervalDescription = intervalBinding.GetDescription();
          this.UpdateHeader();
        }
        catch (Exception ex)
        {
          ExceptionNotificationHelper.ShowMessage(ex);
        }
      }
      try
      {
        this.InitializeSearchViewModel();
      }
      catch (Exception ex)
      {
        ExceptionNotificationHelper.ShowMessage(ex);
      }
      // Viewer choice: a new task created by a master key user gets the old viewer. Any other new
      // task, or an existing task whose settings mark IsNewExport, gets the new viewer; every
      // other existing task keeps the old one. Auto logout and displayed count fall back to 60 and
      // 20 when they are zero or negative.
      if (this.Model.SystemTask is SystemTaskOfflineViewExport offlineViewExportTask)
      {
        if (this.Model.IsNewSystemTask || offlineViewExportTask.Settings.IsNewExport)
        {
          if (this.Model.IsNewSystemTask && this.Model.IsCurrentUserMasterKey)
          {
            this.Model.UseNewWebViewer = false;
            this.Model.UseOldWebViewer = true;
          }
          else
          {
            this.Model.UseOldWebViewer = false;
            this.Model.UseNewWebViewer = true;
          }
        }
        else
        {
          this.Model.UseNewWebViewer = false;
          this.Model.UseOldWebViewer = true;
        }
        this.Model.WebViewerModeChanged = false;
        this.Model.WebViewerAutoLogoutSeconds = offlineViewExportTask.Settings.AutoLogoutSeconds > 0 ? offlineViewExportTask.Settings.AutoLogoutSeconds : 60;
        this.Model.WebViewerDisplayedDataCount = offlineViewExportTask.Settings.DisplayedDataCount > 0 ? offlineViewExportTask.Settings.DisplayedDataCount : 20;
        this.Model.CheckPlausibility();
      }
      if (this.Model.SystemTask is SystemTaskReport reportTask)
      {
        // Report queries are fetched only while the list is empty. Refresh clears the list so they
        // are loaded again.
        if (this.Model.ReportQueryConfigs.Count == 0)
        {
          try
          {
            IList<JalrotorReportQueryConfig> reportQueryConfigs = await this.Model.LoadAsync<IList<JalrotorReportQueryConfig>>(this.Model.LoadReportQueries);
            if (reportQueryConfigs != null)
              this.Model.ReportQueryConfigs.AddRange(reportQueryConfigs);
          }
          catch (Exception ex)
          {
            ExceptionNotificationHelper.ShowMessage(ex);
          }
        }
        // Selects the query whose id matches the task settings. With null settings or no match the
        // selection becomes null.
        this.Model.SelectedReportQueryConfig = this.Model.ReportQueryConfigs.FirstOrDefault(q => q.Id == reportTask.Settings?.ReportQueryConfigId);
      }
      if (this.Model.SystemTask is SystemTaskActiveDirectorySync activeDirectorySyncTask)
      {
        // Only profiles in master key mode are offered, sorted by name, and they are loaded only
        // once per model.
        if (this.Model.ActiveDirectoryProfiles.Count == 0)
        {
          try
          {
            foreach (JalrotorActiveDirectoryProfile adProfile in SingletonActiveDirectoryProfilesList.GetInstance(this.Model.SessionId).ActiveDirectoryProfiles.Values.Where(p => p.MasterKeyModus).OrderBy(p => p.Name).ToList())
              this.Model.ActiveDirectoryProfiles.Add(new KeyValuePair<Guid, string>(adProfile.Id, adProfile.Name));
          }
          catch (Exception ex)
          {
            ExceptionNotificationHelper.ShowMessage(ex);
          }
        }
        // FirstOrDefault on KeyValuePair yields a pair with Guid.Empty when nothing matches, so an
        // empty key means no profile is selected.
        KeyValuePair<Guid, string> keyValuePair = this.Model.ActiveDirectoryProfiles.FirstOrDefault(a => a.Key == activeDirectorySyncTask.Settings?.ActiveDirectoryProfileId);
        if (keyValuePair.Key != Guid.Empty)
          this.Model.SelectedActiveDirectoryProfile = new KeyValuePair<Guid, string>?(keyValuePair);
        // Without the light user license, or when the settings hold no type, the selected user
        // type falls back to NormalUser.
        if (this.LicenseAllowsLightUsers)
        {
          JalrotorOrganisationUnitUserType? newUsersType = activeDirectorySyncTask.Settings?.NewUsersType;
          this.Model.ActiveDirectorySelectedUserType = newUsersType.HasValue ? newUsersType.GetValueOrDefault() : JalrotorOrganisationUnitUserType.NormalUser;
        }
        else
          this.Model.ActiveDirectorySelectedUserType = JalrotorOrganisationUnitUserType.NormalUser;
      }
      if (this.Model.SystemTask is SystemTaskDiscoverService discoverServiceTask)
      {
        try
        {
          this.Model.DiscoverServiceCredentialContainer = await this.Model.LoadAsync<JalrotorContainer>(() => this.Model.GetContainer(discoverServiceTask.Settings.CredentialContainerId));
          List<EnumBindingItem<ComputerScanMethods>> enumBindingItemList = new List<EnumBindingItem<ComputerScanMethods>>();
          // Builds one selectable item per ComputerScanMethods value and preselects the values set
          // in the task's flags. Only the ping network flag enables the network filter.
          foreach (ComputerScanMethods enumValue in Enum.GetValues(typeof (ComputerScanMethods)))
            enumBindingItemList.Add(new EnumBindingItem<ComputerScanMethods>(this.Model)
            {
              EnumValue = enumValue,
              EnumResourceString = PsrClientLayer.Utils.LanguageHelper.GetStringResourceByName(enumValue.ToString(), typeof (SystemTaskEditViewResource)),
              IsSelected = discoverServiceTask.Settings.ComputerScanMethods.HasFlag(enumValue)
            });
          this.Model.DiscoveryServiceScanMethods.SetRange(enumBindingItemList);
          this.Model.DiscoveryServiceIsNetworkFilterEnabled = discoverServiceTask.Settings.ComputerScanMethods.HasFlag(ComputerScanMethods.ScanPingNetwork);
          // A range filter fills the from/to fields and clears the network fields; a network
          // address filter does the reverse. Any other or null filter only turns range mode off.
          if (discoverServiceTask.Settings.NetworkFilter is NetworkFilterIpRange ipRangeFilter)
          {
            this.Model.IsDiscoveryServiceNetworkFilterRange = true;
            this.Model.DiscoveryServiceIpFrom = ipRangeFilter.IpFrom.ToString();
            this.Model.DiscoveryServiceIpTo = ipRangeFilter.IpTo.ToString();
            this.Model.DiscoveryServiceIpAddress = null;
            this.Model.DiscoveryServiceSubnetMask = null;
          }
          else if (discoverServiceTask.Settings.NetworkFilter is NetworkFilterNetworkAddress networkAddressFilter)
          {
            this.Model.IsDiscoveryServiceNetworkFilterRange = false;
            this.Model.DiscoveryServiceIpFrom = null;
            this.Model.DiscoveryServiceIpTo = null;
            this.Model.DiscoveryServiceIpAddress = networkAddressFilter.Network.ToString();
            this.Model.DiscoveryServiceSubnetMask = networkAddressFilter.Subnetmask.ToString();
          }
          else
            this.Model.IsDiscoveryServiceNetworkFilterRange = false;
          this.Model.DiscoveryServiceDomain = discoverServiceTask.Settings.Domain;
          this.Model.ScanOnlyComputersOfDomain = discoverServiceTask.Settings.OnlyDiscoverComputersInDomain;
          this.Model.DiscoveryLocalWindowsUsersOfServices = discoverServiceTask.Settings.DiscoveryLocalWindowsUsersOfServices;
          this.Model.DiscoverAdUsersOfServices = discoverServiceTask.Settings.DiscoverAdUsersOfServices;
          // New tasks override the loaded values with defaults: no domain or addresses, ping
          // network scanning in range mode, both user discovery flags on, and a WMI list holding
          // only the service template.
          if (this.Model.IsNewSystemTask)
          {
            this.Model.DiscoveryServiceDomain = null;
            this.Model.DiscoveryServiceIpAddress = null;
            this.Model.DiscoveryServiceSubnetMask = null;
            this.Model.DiscoveryServiceIpFrom = null;
            this.Model.DiscoveryServiceIpTo = null;
            this.Model.DiscoveryLocalWindowsUsersOfServices = true;
            EnumBindingItem<ComputerScanMethods> enumBindingItem = this.Model.DiscoveryServiceScanMethods.FirstOrDefault(m => m.EnumValue == ComputerScanMethods.ScanPingNetwork);
            if (enumBindingItem != null)
              enumBindingItem.IsSelected = true;
            this.Model.IsDiscoveryServiceNetworkFilterRange = true;
            this.Model.DiscoverAdUsersOfServices = true;
            this.Model.ScanOnlyComputersOfDomain = true;
            discoverServiceTask.Settings.AdInstructions = new List<AdInstruction>();
            discoverServiceTask.Settings.WmiInstructions = new List<WmiInstruction>()
            {
              this._serviceWmiInstruction
            };
          }
          // Each checkbox is first set to true and then cleared if a matching instruction exists,
          // so for an editable tab the discovery flag ends up equal to "no WindowsUserAccount
          // instruction". The toggles act on the model's current list; SetRange then replaces that
          // list with the task's own instructions.
          if (discoverServiceTask.Settings.WmiInstructions != null)
          {
            this.IsUserAccountWmiInstructionWithServicesConfigured = true;
            foreach (WmiInstruction wmiInstruction in discoverServiceTask.Settings.WmiInstructions)
            {
              if (wmiInstruction != null)
              {
                if (wmiInstruction.WmiClass == WmiClass.Win32Service)
                  this.IsServiceWmiInstructionConfigured = true;
                else if (wmiInstruction.WmiClass == WmiClass.WindowsUserAccount)
                  this.IsUserAccountWmiInstructionWithServicesConfigured = false;
                else if (wmiInstruction.WmiClass == WmiClass.Win32ScheduledJob)
                  this.IsScheduledJobWmiInstructionConfigured = true;
                // Display names are recomputed from the class, which keeps the list text
                // independent of stored values.
                wmiInstruction.DisplayName = DiscoveryServiceListModel.GetDisplayTextOfWmiClass(wmiInstruction.WmiClass);
              }
            }
            this.Model.DiscoveryServiceWmiInstructions.SetRange(discoverServiceTask.Settings.WmiInstructions);
          }
          else
            this.IsUserAccountWmiInstructionWithServicesConfigured = true;
          // Same true-then-clear pattern for the Active Directory user checkbox, driven by the
          // presence of an AdClass.User instruction.
          if (discoverServiceTask.Settings.AdInstructions != null)
          {
            this.IsActiveDirectoryUserInstructionWithServicesConfigured = true;
            foreach (AdInstruction adInstruction in discoverServiceTask.Settings.AdInstructions)
            {
              if (adInstruction != null)
              {
                if (adInstruction.AdClass == AdClass.User)
                  this.IsActiveDirectoryUserInstructionWithServicesConfigured = false;
                adInstruction.DisplayName = DiscoveryServiceListModel.GetDisplayTextOfAdClass(adInstruction.AdClass);
              }
            }
          }
          else
            this.IsActiveDirectoryUserInstructionWithServicesConfigured = true;
        }
        catch (Exception ex)
        {
          ExceptionNotificationHelper.ShowMessage(ex);
        }
      }
      if (this.Model.SystemTask is SystemTaskDesasterHtmlWebViewerExport taskDesasterHtmlWebViewerExport)
      {
        // A new task gets a fresh RSA key pair. Only the public key goes into the settings; the
        // private key stays in the model until SaveDesasterPrivateKey writes it out.
        if (this.Model.IsNewSystemTask)
        {
          this.Model.NewDesasterHtmlWebViewerRsa = new JalrotorRsa();
          taskDesasterHtmlWebViewerExport.Settings.EncryptionPublicKey = this.Model.NewDesasterHtmlWebViewerRsa.PublicKey;
        }
        this.Model.DesasterHtmlWebViewerExportFilePath = taskDesasterHtmlWebViewerExport.Settings.WebViewerPath;
        this.Model.DesasterHtmlWebViewerEncryptionPublicKey = taskDesasterHtmlWebViewerExport.Settings.EncryptionPublicKey;
        this.Model.WebViewerDisplayedDataCount = taskDesasterHtmlWebViewerExport.Settings.DisplayedDataCount;
      }
      this.IsSystemTaskChanged = false;
    }

    private void UpdateHeader()
    {
      if (this.Model.SystemTask == null)
        return;
      this.DataHeaderViewModel.ChangeData(this.Model.SystemTask);
    }

    public void ActiveChanged(bool isActive)
    {
    }

    /// <summary>
    /// Clearing the report queries makes Initialize fetch them again. Because Initialize is async
    /// void, this returns before the reload finishes.
    /// </summary>
    public void Refresh()
    {
      this.Model.ReportQueryConfigs.Clear();
      this.Initialize();
    }

    /// <summary>
    /// A lost write right forces the discard without asking and keeps the tab open whatever the
    /// close-after-discard option says.
    /// </summary>
    private void DataRightWriteLost() => this.DiscardChanges(true, true);

    /// <summary>
    /// Ignores changes while Model is still null during construction, and changes made in read-only
    /// mode.
    /// </summary>
    private void SystemTaskHasChanged()
    {
      if (this.Model == null || this.IsReadonly)
        return;
      this.IsSystemTaskChanged = true;
    }

    /// <summary>
    /// Reacts only when both tasks exist and share a non-empty id.
    /// </summary>
    private void OnSystemTaskRemoved(SystemTaskBase removedSystemTask)
    {
      if (this.Model.SystemTask == null || removedSystemTask == null || !(removedSystemTask.Id != Guid.Empty) || !(this.Model.SystemTask.Id == removedSystemTask.Id))
        return;
      this._documentOperations?.ShowNoAccessView(this, false);
    }

    /// <summary>
    /// Refreshes the ribbon and the three commands whose availability depends on edit mode.
    /// </summary>
    private void UpdateCommandCanExecute()
    {
      this._documentOperations.RibbonService?.UpdateCommandCanExecute();
      this.IntervalConfigurationCommand.RaiseCanExecuteChanged();
      this.EditFilterCommand.RaiseCanExecuteChanged();
      this.CreateNewReportCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Renames the tab through the host, then refreshes the header from the current task.
    /// </summary>
    private void Rename(string newDisplayName, string newDisplayHeader)
    {
      this._documentOperations?.RenameDocument(this, newDisplayName, newDisplayHeader);
      this.UpdateHeader();
    }

    private bool CanCreateNewReportQueries() => OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskReport", false, false, false);

    /// <summary>
    /// Only discover service tasks get a container search. The callback takes the first result,
    /// which must be a container. A container without sufficient rights shows a warning and returns
    /// before closing the dialog, so the user can pick again; any other outcome, an empty result
    /// included, closes the dialog.
    /// </summary>
    private void InitializeSearchViewModel()
    {
      if (!(this.Model.SystemTask is SystemTaskDiscoverService))
        return;
      this._searchContainerViewModel = new DataSearchViewModel(JalrotorEntityObjectType.EntityObjectTypePassword, (Action<IEnumerable<JalrotorData>>) (result =>
      {
        try
        {
          if (result?.FirstOrDefault() is JalrotorContainer selectedContainer)
          {
            if (!this.Model.ContainerAndItemsHaveRightRight(selectedContainer))
            {
              JalrotorMessageBoxHelper.ShowDialog(SystemTaskEditViewResource.PlausibilityCredentialContainerNoRights, SystemTaskEditViewResource.PlausibilityCredentialContainerNoRights, MessageBoxButton.OK, MessageBoxImage.Exclamation);
              return;
            }
            this.Model.DiscoverServiceCredentialContainer = selectedContainer;
          }
        }
        catch (Exception ex)
        {
          ExceptionNotificationHelper.ShowMessage(ex);
        }
        this._dialogWindow.Close();
      }), true, true);
      this._searchContainerViewModel.Initialize();
    }

    /// <summary>
    /// Asks for confirmation only when there is a host, the document is being edited, its data is
    /// still active and the discard is not forced; declining stops here. New tasks close the tab.
    /// Existing tasks reload, leave edit mode, clear the changed flag and then either close or keep
    /// the tab with its plain title.
    /// </summary>
    private void DiscardChanges(bool forceDiscard, bool ignoreCloseOption = false)
    {
      if (this._documentOperations != null && this._documentOperations.DocumentIsEditing(this) && (!this._documentOperations.DataNotActive(this) && !forceDiscard) && !this.AskIfDocumentClosingIsAllowed())
        return;
      if (this.Model.IsNewSystemTask)
      {
        this.Close();
      }
      else
      {
        this.Refresh();
        this.Model.QuitEditMode();
        this.RaisePropertyChanged<bool>(() => this.IsReadonly);
        this.IsSystemTaskChanged = false;
        this.UpdateCommandCanExecute();
        if (!ignoreCloseOption && OptionWpfHelper.CloseTabAfterDiscarding)
          this.Close();
        else
          this.Rename(this.Model.SystemTask.Name, this.Model.SystemTask.Name);
      }
    }

    /// <summary>
    /// Opens the interval dialog loaded with the current interval. The OK callback validates the
    /// input and, if it is valid, copies the interval into the task and resets RunCount; one-time
    /// intervals also get MaxRunCount 1. A failed check returns before dialog.Close, so the dialog
    /// stays open.
    /// </summary>
    private void IntervalConfiguration()
    {
      using (WpfUiWindowDialogService dialog = new WpfUiWindowDialogService())
      {
        // Declared before the lambda so the closure sees the instance assigned further down.
        IntervalConfigurationViewModel vm = null;
        IntervalBinding intervalBinding = new IntervalBinding(this.Model.SystemTask.IntervalData, this.Model.SystemTask.IntervalType, this.Model.IsNewSystemTask);
        System.Action onOk = () =>
        {
          if (vm != null)
          {
            MtoIntervalBase mtoIntervalBase = vm.Interval?.Interval;
            if (mtoIntervalBase == null)
              return;
            // For new tasks the begin time must lie in the future, compared in UTC.
            if (this.Model.IsNewSystemTask && mtoIntervalBase.BeginDateTimeUtc < DateTime.UtcNow)
            {
              JalrotorMessageBoxHelper.ShowDialog(SystemTaskEditViewResource.InvalidBeginDateTime, JalrotorMessageBoxViewResource.Error, messageBoxImage: MessageBoxImage.Hand);
              return;
            }
            // When an end time is used, it must be at least five minutes after the begin time. For
            // example, a begin of 10:00 rejects an end of 10:04 and accepts 10:05.
            if (vm.Interval.UseEndDateTime && mtoIntervalBase.EndDateTime < mtoIntervalBase.BeginDateTime.AddMinutes(5.0))
            {
              JalrotorMessageBoxHelper.ShowDialog(SystemTaskEditViewResource.InvalidEndDateTime, JalrotorMessageBoxViewResource.Error, messageBoxImage: MessageBoxImage.Hand);
              return;
            }
            this.IntervalDescription = vm.Interval.IntervalDescription;
            this.Model.SystemTask.NextRun = mtoIntervalBase.BeginDateTime;
            this.Model.SystemTask.IntervalData = mtoIntervalBase.GetIntervalConfiguration();
            this.Model.SystemTask.IntervalType = mtoIntervalBase.IntervalType;
            this.Model.SystemTask.RunCount = 0;
            if (this.Model.SystemTask.IntervalType == MtoIntervalType.OneTime)
              this.Model.SystemTask.MaxRunCount = 1;
          }
          dialog.Close();
        };
        vm = new IntervalConfigurationViewModel(onOk, new System.Action(dialog.Close), true, this.Model.IsNewSystemTask);
        using (vm)
        {
          vm.LoadFromInterval(intervalBinding);
          dialog.ShowDialog(SystemTaskEditViewResource.EstablishInterval, vm, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800.0, 600.0));
        }
      }
    }

    /// <summary>
    /// Replaces the task's tags with the control's current items, linking each one to this task,
    /// but only when the task already has a tag list. An existing task in read-only mode is saved
    /// at once; in edit mode the tags wait for Save.
    /// </summary>
    private void DataTagsChanged(TagControlItemsChangedEventArgs e)
    {
      if (this.Model.SystemTask.DataTags == null)
        return;
      this.Model.SystemTask.DataTags = e.AllTagItems.OfType<JalrotorTag>().Select(tagItem => new JalrotorDataTag()
      {
        TagId = tagItem.Id,
        Tag = tagItem,
        DataId = this.Model.SystemTask.Id,
        Data = this.Model.SystemTask
      }).ToList();
      try
      {
        if (this.Model.IsNewSystemTask || !this.IsReadonly)
          return;
        this.Model.SaveSystemTask();
      }
      catch (Exception ex)
      {
        ExceptionNotificationHelper.ShowMessage(ex);
      }
    }

    /// <summary>
    /// Applies only to offline view export tasks. It edits a copy of the filter, or a new filter if
    /// copying gives null, so the stored filter changes only when the callback delivers a new one.
    /// </summary>
    private void EditFilter()
    {
      if (!(this.Model.SystemTask is SystemTaskOfflineViewExport systemTask))
        return;
      ListFilter copiedFilter = systemTask.Settings.Filter.CopyListFilter<ListFilter>() ?? new ListFilter();
      Func<ListFilter, Task> filterSelectionFinished = newFilter =>
      {
        systemTask.Settings.Filter = (ContainerListFilter) newFilter;
        return Task.CompletedTask;
      };
      copiedFilter = this.Model.MatchListFilter(copiedFilter);
      DialogOptions dialogOptions = new DialogOptions(330.0, 620.0)
      {
        AllowResize = true,
        WindowStyle = WindowStyle.ToolWindow,
        MinWidth = 330.0,
        MinHeight = 620.0
      };
      FilterWindowHelper.ShowFilter(copiedFilter, SystemTaskEditViewResource.EstablishFilter, filterSelectionFinished, dialogOptions, showOnlyFilterDesign: false);
    }

    /// <summary>
    /// Opens an editor for a new report query configuration as its own document.
    /// </summary>
    private void CreateNewReport()
    {
      try
      {
        using (ReportQueryConfigEditViewModel documentContent = new ReportQueryConfigEditViewModel(this._documentOperations, (JalrotorReportQueryConfig) null))
        {
          documentContent.Initialize();
          this._documentOperations.AddDocument(ReportQueryConfigEditViewResource.NewReport, documentContent, false, false, true);
        }
      }
      catch (Exception ex)
      {
        ExceptionNotificationHelper.ShowMessage(ex);
      }
    }

    /// <summary>
    /// Refreshes the search results before showing them in the shared dialog; does nothing in
    /// read-only mode.
    /// </summary>
    private void SearchContainer()
    {
      if (this.IsReadonly)
        return;
      this._searchContainerViewModel?.Search();
      this._dialogWindow.ShowDialog(SystemTaskEditViewResource.SearchPassword, this._searchContainerViewModel, OptionWpfHelper.ApplicationUiScale, DataSearchViewModel.GetSearchDialogOptions());
    }

    /// <summary>
    /// Shows a text input dialog for a server name. Empty or whitespace input shows the error text
    /// on each change and again on confirm, and confirm then keeps the dialog open. A valid name is
    /// added to the list and marks the task changed. After the dialog returns, the change handler
    /// is detached and the dialog model is disposed.
    /// </summary>
    private void AddSystemTaskServer()
    {
      if (!this.AddSystemTaskServerCommand.CanExecute(null))
        return;
      EditViewModel evm = new EditViewModel(SystemTaskEditViewResource.AddServerDescription, EditType.EditTypeString, "", SystemTaskEditViewResource.AddServer, OptionWpfHelper.ApplicationUiScale)
      {
        InfoText = null
      };
      evm.SetButtons(MessageBoxButton.OKCancel);
      Action<object> checkServerName = value =>
      {
        if (string.IsNullOrWhiteSpace(evm.Value as string))
        {
          evm.ErrorText = SystemTaskEditViewResource.ServerNameMustNotBeEmpty;
          evm.ErrorTextVisibility = Visibility.Visible;
        }
        else
        {
          evm.ErrorText = string.Empty;
          evm.ErrorTextVisibility = Visibility.Collapsed;
        }
      };
      evm.ValueChanged += checkServerName;
      evm.ConfirmAction = () =>
      {
        string serverName = evm.Value as string;
        if (string.IsNullOrWhiteSpace(serverName))
        {
          evm.ErrorText = SystemTaskEditViewResource.ServerNameMustNotBeEmpty;
          evm.ErrorTextVisibility = Visibility.Visible;
        }
        else
        {
          this.Model.ServerComputerNames.Add(serverName);
          this.SystemTaskHasChanged();
          evm.CloseAction?.Invoke();
        }
      };
      try
      {
        JalrotorMessageBoxHelper.ShowDialog("", "", (IMessageBoxCustomContent) evm, false);
        evm.ValueChanged -= checkServerName;
        evm.Dispose();
      }
      catch (Exception ex)
      {
        DebugHelper.AddDebugEntry(ex, PsrTraceCategories.Data, nameof (AddSystemTaskServer));
        evm.ErrorText = ExceptionHelper.GetExceptionText(ex);
        evm.ErrorTextVisibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Removes the selected name from the server list and marks the task changed; blank selections
    /// and read-only mode are ignored.
    /// </summary>
    private void RemoveSystemTaskServer()
    {
      if (this.IsReadonly || string.IsNullOrWhiteSpace(this.SelectedServerComputerName))
        return;
      this.Model.ServerComputerNames.Remove(this.SelectedServerComputerName);
      this.SystemTaskHasChanged();
    }

    /// <summary>
    /// The Remove command's CanExecute depends on the selection, so it is re-evaluated on every
    /// change.
    /// </summary>
    private void SelectedServerChanged() => this.RemoveSystemTaskServerCommand.RaiseCanExecuteChanged();

    /// <summary>
    /// Writes the new private key as Base64 text to a file chosen by the user, replacing any
    /// existing file. A cancelled dialog gives an empty path and writes nothing. Success sets the
    /// flag that Save checks.
    /// </summary>
    private void SaveDesasterPrivateKey()
    {
      if (!this.Model.HasDesasterPrivateKey)
        return;
      string path = FileDialogs.OpenSaveFileDialog("PrivateKey.prvkey", ".prvkey", SystemTaskEditViewResource.SavePrivateKeyFilterDescription + " (*.prvkey)|*.prvkey");
      if (string.IsNullOrWhiteSpace(path))
        return;
      try
      {
        if (File.Exists(path))
          File.Delete(path);
        File.WriteAllText(path, Convert.ToBase64String(this.Model.NewDesasterHtmlWebViewerRsa.PrivateKey));
        this._hasSavedDesasterWebViewerPrivateKey = true;
      }
      catch (Exception ex)
      {
        ExceptionNotificationHelper.ShowMessage(ex);
      }
    }

    private void AddWmiInstructions() => this._dialogWindow.ShowDialog(SystemTaskEditViewResource.DiscoveryServiceAddWmiClass, new DiscoveryServiceWmiSelectionViewModel(this.TakeWmiInstructions), OptionWpfHelper.ApplicationUiScale, DialogOptions.GetDefaultDialogOptions());

    /// <summary>
    /// Closes the shared dialog first; a null list means the selection was cancelled. Only classes
    /// not already in the list are added. For example, if the list holds Win32Service and the
    /// selection is Win32Service and Win32ScheduledJob, only the scheduled job is added.
    /// </summary>
    private void TakeWmiInstructions(IList<WmiInstruction> wmiInstructions)
    {
      this._dialogWindow?.Close();
      if (wmiInstructions == null)
        return;
      IEnumerable<WmiInstruction> source = wmiInstructions.Where(wmiInstruction => this.Model.DiscoveryServiceWmiInstructions.All(w => w.WmiClass != wmiInstruction.WmiClass));
      this.Model.DiscoveryServiceWmiInstructions.AddRange(source);
      this.RefreshDefaultWmiInstructionStates();
    }

    /// <summary>
    /// Iterates over a copy so the loop does not depend on SelectedWmiInstructions staying
    /// unchanged while items are removed.
    /// </summary>
    private void RemoveWmiInstructions()
    {
      if (this.Model.SelectedWmiInstructions.Count == 0)
        return;
      foreach (WmiInstruction wmiInstruction in this.Model.SelectedWmiInstructions.ToList())
        this.Model.DiscoveryServiceWmiInstructions.Remove(wmiInstruction);
      this.RefreshDefaultWmiInstructionStates();
    }

    /// <summary>
    /// Derives the checkbox states from the list after manual edits. The user account box is true
    /// only when the local user flag is on and no WindowsUserAccount instruction exists. Setting a
    /// box that matches the list makes the toggle find the instruction already present or absent,
    /// so the list is not changed.
    /// </summary>
    private void RefreshDefaultWmiInstructionStates()
    {
      this.IsServiceWmiInstructionConfigured = this.Model.DiscoveryServiceWmiInstructions.Any(w => w.WmiClass == WmiClass.Win32Service);
      this.IsUserAccountWmiInstructionWithServicesConfigured = this.Model.DiscoveryLocalWindowsUsersOfServices && this.Model.DiscoveryServiceWmiInstructions.All(w => w.WmiClass != WmiClass.WindowsUserAccount);
      this.IsScheduledJobWmiInstructionConfigured = this.Model.DiscoveryServiceWmiInstructions.Any(w => w.WmiClass == WmiClass.Win32ScheduledJob);
    }

    private void WmiInstructionSelectionChanged() => this.RemoveWmiInstructionsCommand.RaiseCanExecuteChanged();

    /// <summary>
    /// Each command is created on first access and then reused, so enablement refreshes act on the
    /// same instance the view is bound to.
    /// </summary>
    public PsrDelegateCommand IntervalConfigurationCommand => this._intervalConfigurationCommand ?? (this._intervalConfigurationCommand = new PsrDelegateCommand(this.IntervalConfiguration, false));

    /// <summary>
    /// Tag changes are accepted only while a task is loaded.
    /// </summary>
    public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand => this._dataTagsChangedCommand ?? (this._dataTagsChangedCommand = new PsrDelegateCommand<TagControlItemsChangedEventArgs>(this.DataTagsChanged, e => this.Model.SystemTask != null, false));

    public PsrDelegateCommand EditFilterCommand => this._editFilterCommand ?? (this._editFilterCommand = new PsrDelegateCommand(this.EditFilter, false));

    public PsrDelegateCommand CreateNewReportCommand => this._createNewReportCommand ?? (this._createNewReportCommand = new PsrDelegateCommand(this.CreateNewReport, this.CanCreateNewReportQueries, false));

    public PsrDelegateCommand SearchContainerCommand => this._searchContainerCommand ?? (this._searchContainerCommand = new PsrDelegateCommand(this.SearchContainer, false));

    /// <summary>
    /// Add and Remove for servers are disabled in read-only mode. Remove also needs a selection,
    /// and SelectedServerChanged refreshes it.
    /// </summary>
    public PsrDelegateCommand AddSystemTaskServerCommand => this._addSystemTaskServerCommand ?? (this._addSystemTaskServerCommand = new PsrDelegateCommand(this.AddSystemTaskServer, () => !this.IsReadonly, null));

    public PsrDelegateCommand RemoveSystemTaskServerCommand => this._removeSystemTaskServerCommand ?? (this._removeSystemTaskServerCommand = new PsrDelegateCommand(this.RemoveSystemTaskServer, () => this.SelectedServerComputerName != null && !this.IsReadonly, null));

    public PsrDelegateCommand SelectedServerChangedCommand => this._selectedServerChangedCommand ?? (this._selectedServerChangedCommand = new PsrDelegateCommand(this.SelectedServerChanged));

    public PsrDelegateCommand SaveDesasterPrivateKeyCommand => this._saveDesasterPrivateKeyCommand ?? (this._saveDesasterPrivateKeyCommand = new PsrDelegateCommand(this.SaveDesasterPrivateKey));

    public PsrDelegateCommand AddWmiInstructionsCommand => this._addWmiInstructionsCommand ?? (this._addWmiInstructionsCommand = new PsrDelegateCommand(this.AddWmiInstructions, false));

    public PsrDelegateCommand RemoveWmiInstructionsCommand => this._removeWmiInstructionsCommand ?? (this._removeWmiInstructionsCommand = new PsrDelegateCommand(this.RemoveWmiInstructions, () => this.Model.SelectedWmiInstructions.Count > 0, false));

    public PsrDelegateCommand WmiInstructionSelectionChangedCommand => this._wmiInstructionSelectionChangedCommand ?? (this._wmiInstructionSelectionChangedCommand = new PsrDelegateCommand(this.WmiInstructionSelectionChanged, false));

    public ITagControlService TagControlService => this.GetService<ITagControlService>();

    /// <summary>
    /// Releases the tag service, the model, the search view model and the shared dialog service.
    /// </summary>
    public override void Dispose()
    {
      this.TagControlService?.Dispose();
      this.Model.Dispose();
      this._searchContainerViewModel?.Dispose();
      this._dialogWindow?.Dispose();
    }
  }
}
