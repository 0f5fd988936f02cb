/*
 * Backs the backstage profile page of the signed-in session user. The constructor builds a user
 * model, a profile card, a data header model and a backstage model from CurrentSession.User,
 * forwards the user model's property changes and listens for picture edit events to reload the
 * profile image. Refresh recomputes write rights, the image, autologin visibility and command
 * availability. Commands hand off to helpers, dialogs or host callbacks and show any exception to
 * the user instead of rethrowing. Dispose detaches from and disposes the user model.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.WindowsUI;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Helpers;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Const;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MtoSerializationLib;
using Action = System.Action;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;

#nullable enable
namespace PsrWpfClient.ViewModel.Profiles;

public class UserProfileBackstageViewModel : PsrViewModelBase, IBackstageViewModel
{
  /// <summary>
  /// Wraps the session user; its PropertyChanged is forwarded by OnModelPropertyChanged, and it is
  /// disposed in Dispose.
  /// </summary>
  private readonly OrganisationUnitUserModel _userModel;
  /// <summary>
  /// Holds the same organisation unit as _userModel; adding and deleting the profile image go
  /// through it.
  /// </summary>
  private readonly DataHeaderModel _dataHeaderModel;
  private readonly Action<string, PsrViewModelBase> _openTab;
  private readonly Func<IDocumentOperations> _getActiveDocumentOperations;
  private readonly IMainWindowActions _mainWindowActions;
  /// <summary>
  /// Set by OnOptionsChanged when the mobile-sync right changed; passed to the next GetBoolOption
  /// read in CanSynchronizeWithMobileDevices and then cleared, so it affects only that one read.
  /// </summary>
  private bool _forceNextReloadMobileSync;
  
  public JalrotorOrganisationUnitUser User => _userModel.OrganisationUnit;

  private ImageSource _userProfileImageSource;

  /// <summary>
  /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
  /// </summary>
  public ImageSource UserProfileImageSource
  {
    get => _userProfileImageSource;
    set
    {
      _userProfileImageSource = value;
      RaisePropertyChanged(() => UserProfileImageSource);
    }
  }

  public string DisplayName => User.ExtendedDataName();

  public bool UserCanWrite { get; set; }

  public bool IsOrganisationUnitChanged { get; protected set; }

  public bool IsReadonly => _userModel.IsReadonly;

  public UserProfileCardViewModel UserProfileCardViewModel { get; }

  private UserProfileBackstageModel _model;

  public UserProfileBackstageModel Model
  {
    get => _model;
    set
    {
      _model = value;
      RaisePropertyChanged(() => Model);
    }
  }

  private bool _configureAutoLoginVisible;

  public bool ConfigureAutoLoginVisible
  {
    get => _configureAutoLoginVisible;
    set => SetProperty(ref this._configureAutoLoginVisible, value, nameof(ConfigureAutoLoginVisible));
  }

  private bool _removeAutoLoginVisible;

  public bool RemoveAutoLoginVisible
  {
    get => _removeAutoLoginVisible;
    set => SetProperty(ref this._removeAutoLoginVisible, value, nameof(RemoveAutoLoginVisible));
  }

  /// <summary>
  /// Reads Model each time; Model is assigned in the constructor, so it is set before any binding
  /// reads this.
  /// </summary>
  public bool ChangePasswordVisible => Model.IsChangePasswordVisible();

  public bool ManageSecondFactorVisible => Model.IsManageSecondFactorVisible();

  public bool CanStartOfflineSync => IsOfflineSynchAvalible();

  /// <summary>
  /// Each read calls CanSynchronizeWithMobileDevices, which clears _forceNextReloadMobileSync as a
  /// side effect.
  /// </summary>
  public bool CanSyncWithMobileDevice => CanSynchronizeWithMobileDevices();
  
  /// <summary>
  /// Serializes host address, database name and user name of the current session into the JSON text
  /// a mobile app can scan.
  /// </summary>
  public string MobileAppQrCodeText => JsonSerializer.SerializeObject(
    new MobileProfileData(CurrentSession.HostIp, CurrentSession.DatabaseName, CurrentSession.User.UserName));
  
  public bool IsDebugMode => CurrentSession.Debug;
  
  private PsrDelegateCommand? _addProfileImageCommand;
  /// <summary>
  /// Created on first access and then reused, like the other lazily built commands below.
  /// </summary>
  public PsrDelegateCommand AddProfileImageCommand => _addProfileImageCommand ??= new PsrDelegateCommand(ProfileImageAdd);

  private PsrDelegateCommand? _removeProfileImageCommand;
  public PsrDelegateCommand RemoveProfileImageCommand => _removeProfileImageCommand ??= new PsrDelegateCommand(ProfileImageDelete);

  private DelegateCommand? _editProfileCommand;
  /// <summary>
  /// CanExecute reads UserCanWrite each time it is evaluated; UserCanWrite raises no change
  /// notification of its own.
  /// </summary>
  public DelegateCommand EditProfileCommand => _editProfileCommand ??= new DelegateCommand(EditProfile, () => UserCanWrite);

  private DelegateCommand? _changePasswordCommand;
  public DelegateCommand ChangePasswordCommand => _changePasswordCommand ??= new DelegateCommand(ChangePassword, () => UserCanWrite);

  private DelegateCommand? _manageSecondFactorCommand;
  public DelegateCommand ManageSecondFactorCommand => _manageSecondFactorCommand ??= new DelegateCommand(ManageSecondFactor, () => UserCanWrite);

  private DelegateCommand? _configureAutoLoginCommand;
  /// <summary>
  /// With false the command manager does not requery CanExecute, so it is re-read only when
  /// RaiseCanExecuteChanged is called, as Refresh, OnOptionsChanged, ConfigureAutoLogin and
  /// RemoveAutologin do.
  /// </summary>
  public DelegateCommand ConfigureAutoLoginCommand => _configureAutoLoginCommand ??= new DelegateCommand(ConfigureAutoLogin, CanConfigureAutoLogin, false);

  private DelegateCommand? _resetUserSettingsCommand;
  public DelegateCommand ResetUserSettingsCommand => _resetUserSettingsCommand ??= new DelegateCommand(ResetUserSettings,() => UserCanWrite);

  private DelegateCommand? _startOfflineSyncCommand;
  /// <summary>
  /// Has no CanExecute; StartOfflineSync checks availability itself and warns when it is off.
  /// </summary>
  public DelegateCommand StartOfflineSyncCommand => _startOfflineSyncCommand ??= new DelegateCommand(StartOfflineSync, false);

  private DelegateCommand? _removeAutoLoginCommand;
  public DelegateCommand RemoveAutoLoginCommand => _removeAutoLoginCommand ??= new DelegateCommand(RemoveAutologin, AutoLogonWpfHelper.HasAutoLogonConfigured, false);

  private DelegateCommand<AppType>? _openV8AppStoreCommand;
  public DelegateCommand<AppType> OpenV8AppStoreCommand => _openV8AppStoreCommand ??= new DelegateCommand<AppType>(OpenAppStore, false);

  public UserProfileBackstageViewModel(Action<string, PsrViewModelBase> openTab, Func<IDocumentOperations> getActiveDocumentOperations, IMainWindowActions mainWindowActions) : base()
  {
    _openTab = openTab;
    _getActiveDocumentOperations = getActiveDocumentOperations;
    _mainWindowActions = mainWindowActions;

    _userModel = new OrganisationUnitUserModel(CurrentSession.User, Guid.Empty);
    _userModel.PropertyChanged += OnModelPropertyChanged;

    // A unit whose Id is Guid.Empty counts as writable without a server rights check; otherwise
    // the write right is checked for the current session.
    UserCanWrite = _userModel.OrganisationUnit.Id == Guid.Empty || _userModel.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightWrite);

    // Assigns the field directly, without notification, since nothing is bound yet; later updates
    // go through the property setter.
    _userProfileImageSource = OrganisationUnitHelper.GetOrganisationUnitImage(App.Client.SessionId, _userModel.OrganisationUnit.Id);

    // The card shows the same session user with general information hidden and is filled right
    // away by Refresh.
    UserProfileCardViewModel = new(false, false)
    {
      User = CurrentSession.User,
      ShowGeneralInformations = false
    };

    UserProfileCardViewModel.Refresh();

    _dataHeaderModel = new DataHeaderModel(false)
    {
      Data = _userModel.OrganisationUnit
    };

    // Model is set before the visibility flags and CanStartOfflineSync notification so bindings
    // that read it find an instance.
    Model = new UserProfileBackstageModel();
    RemoveAutoLoginVisible = AutoLogonWpfHelper.HasAutoLogonConfigured();
    // Depends on UserCanWrite, so it must follow the rights check above.
    ConfigureAutoLoginVisible = CanConfigureAutoLogin();
    RaisePropertyChanged(() => CanStartOfflineSync);
    // If Aggregators is null no subscription is made, and the image then changes only through
    // Refresh.
    CurrentSession.Aggregators?.SubscribeEditEvent<PictureBindingObject>(OnPictureChanged);
  }

  private void ProfileImageAdd()
  {
    // Only the OK result continues; cancelling leaves the image untouched.
    var openFileDialog = new OpenFileDialog
    {
      Title = UserProfileBackstageViewResource.SelectUserProfilePicture,
      DefaultExt = ".png",
      Filter = UserProfileBackstageViewResource.ImageFilter
    };

    if (openFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
    {
      return;
    }

    // A file name without a dot is rejected.
    int pointPosition = openFileDialog.FileName.LastIndexOf('.');
    if (pointPosition < 0)
    {
      return;
    }

    string extension = openFileDialog.FileName.Substring(pointPosition);
    // A plain case-insensitive substring search in the filter text: if the filter contains
    // "*.png", then "photo.PNG" yields ".PNG" and passes.
    if (-1 == openFileDialog.Filter.IndexOf(extension, StringComparison.OrdinalIgnoreCase))
    {
      return;
    }

    try
    {
      // Failures during the upload are shown to the user and not rethrown.
      _dataHeaderModel.ProfileImageAdd(openFileDialog.FileName);
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  private void ProfileImageDelete()
  {
    try
    {
      _dataHeaderModel.ProfileImageDelete();
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  /// <summary>
  /// Every model property name is re-raised on this view model; an OrganisationUnit change also
  /// raises User and DisplayName because both are derived from it.
  /// </summary>
  private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    RaisePropertyChanged(e.PropertyName);
    // nameof yields just "OrganisationUnit", matching the name the model raises.
    if (e.PropertyName == nameof(_userModel.OrganisationUnit))
    {
      RaisePropertyChanged(() => User);
      RaisePropertyChanged(() => DisplayName);
    }
  }

  /// <summary>
  /// All three must hold: the user may write, the session may use autologon, and none is configured
  /// yet; after configuring, the last test turns this false.
  /// </summary>
  private bool CanConfigureAutoLogin()
  {
    return UserCanWrite &&
           AutoLogonWpfHelper.UserCanUseAutoLogon(App.Client.SessionId) &&
           !AutoLogonWpfHelper.HasAutoLogonConfigured();
  }

  /// <summary>
  /// Repeats the constructor's calculations, but sets the image through its setter so the view
  /// updates; the first exception is shown and skips the remaining steps.
  /// </summary>
  public void Refresh()
  {
    try
    {
      UserCanWrite = _userModel.OrganisationUnit.Id == Guid.Empty || _userModel.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightWrite);
      UserProfileImageSource = OrganisationUnitHelper.GetOrganisationUnitImage(App.Client.SessionId, _userModel.OrganisationUnit.Id);

      UserProfileCardViewModel.Refresh();

      RemoveAutoLoginVisible = AutoLogonWpfHelper.HasAutoLogonConfigured();
      ConfigureAutoLoginVisible = CanConfigureAutoLogin();

      // These commands were built with command-manager requery turned off, so their CanExecute
      // must be re-raised by hand; the getters create them if not yet used.
      StartOfflineSyncCommand?.RaiseCanExecuteChanged();
      ConfigureAutoLoginCommand?.RaiseCanExecuteChanged();
      RemoveAutoLoginCommand?.RaiseCanExecuteChanged();

      RaisePropertyChanged(() => CanStartOfflineSync);
      RaisePropertyChanged(() => CanSyncWithMobileDevice);
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  /// <summary>
  /// Option names are matched as exact strings; both capability properties are re-raised whichever
  /// options changed.
  /// </summary>
  internal override void OnOptionsChanged(List<string> changedOptions)
  {
    base.OnOptionsChanged(changedOptions);
    if (changedOptions.Contains("ConfigureAutologin"))
    {
      ConfigureAutoLoginCommand?.RaiseCanExecuteChanged();
    }

    if (changedOptions.Contains("UserRightOptionCanSynchronizeMobileDevice"))
    {
      // Makes the next CanSyncWithMobileDevice read force a fresh option value; the notification
      // below triggers that read.
      _forceNextReloadMobileSync = true;
    }

    RaisePropertyChanged(nameof(CanSyncWithMobileDevice));
    RaisePropertyChanged(nameof(CanStartOfflineSync));
  }

  private void EditProfile()
  {
    // Active Directory users get a warning and no edit tab.
    if (CurrentSession.User.IsActiveDirectoryObject())
    {
      JalrotorMessageBoxHelper.ShowDialog(UserProfileBackstageViewResource.CannotEditActiveDirectoryUser, UserProfileBackstageViewResource.CannotEditActiveDirectoryUserTitle, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
      return;
    }

    var operations = _getActiveDocumentOperations.Invoke();

    try
    {
      // If _openTab is null, nothing opens and no message is shown.
      _openTab?.Invoke(CurrentSession.User.ExtendedDataName(), new UserEditViewModel(CurrentSession.User, Guid.Empty, operations));
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  private void ChangePassword()
  {
    try
    {
      // Both callbacks close the same dialog; ShowDialog blocks, so the using disposes the view
      // model only after the dialog has closed.
      WinUIDialogWindow? dialog = new WinUIDialogWindow(ChangeUserPasswordViewResource.PasswordChangeTitleSingle);
      using ChangeUserPasswordViewModel viewModel = new(() => dialog.Close(), () => dialog.Close());
      dialog.Content = viewModel;
      dialog.ShowDialog();
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }
  
  private void ManageSecondFactor()
  {
    try
    {
      WinUIDialogWindow? dialog = new WinUIDialogWindow(ManageSecondFactorViewResource.ManageSecondFactorTitle);
      using ManageSecondFactorViewModel viewModel = new(() => dialog.Close(), () => dialog.Close());
      dialog.Content = viewModel;
      dialog.ShowDialog();
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  private void ConfigureAutoLogin()
  {
    try
    {
      // Visibility and command state change only when configuring reports success; a false result
      // leaves everything as it was.
      if (AutoLogonWpfHelper.ConfigureAutoLogon())
      {
        ConfigureAutoLoginVisible = false;
        RemoveAutoLoginVisible = true;
        ConfigureAutoLoginCommand?.RaiseCanExecuteChanged();
        RemoveAutoLoginCommand?.RaiseCanExecuteChanged();
      }
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  private void ResetUserSettings()
  {
    bool delete = false;

    // delete becomes true only if the message box invokes the callback; the dialog is shown
    // outside the try.
    JalrotorMessageBoxHelper.ShowDialog(UserProfileBackstageViewResource.ResetSettingsQuestion, UserProfileBackstageViewResource.ResetQuestionsTitle, MessageBoxButton.YesNo, MessageBoxImage.Question, OptionWpfHelper.ApplicationUiScale, () => delete = true);

    try
    {
      if (delete)
      {
        // Deletes these seven option groups for the current user's Id.
        OptionWpfHelper.DeleteDataOptions(
        new List<JalrotorOptionGroup>
        {
          JalrotorOptionGroup.OptionGroupSystem,
          JalrotorOptionGroup.OptionGroupSecurity1,
          JalrotorOptionGroup.OptionGroupSecurity2,
          JalrotorOptionGroup.OptionGroupSecurity3,
          JalrotorOptionGroup.OptionGroupSecurity4,
          JalrotorOptionGroup.OptionGroupSecurity5,
          JalrotorOptionGroup.OptionGroupUserRights
        }, CurrentSession.User.Id);
      }
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  private void StartOfflineSync()
  {
    // Uses the same gate as CanStartOfflineSync; when it is closed the card is refreshed after the
    // warning.
    if (!IsOfflineSynchAvalible())
    {
      JalrotorMessageBoxHelper.ShowDialog(OfflineModeSyncViewModelResource.OfflineModeDisabledForUserMessage, OfflineModeSyncViewModelResource.OfflineModeSyncTitle, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
      UserProfileCardViewModel.Refresh();
      return;
    }

    // The backstage closes only when the host reports the sync started; a null _mainWindowActions
    // counts as not started.
    if (_mainWindowActions?.StartOfflineSync(false) ?? false)
    {
      _mainWindowActions?.CloseBackStage();
    }
  }

  private void RemoveAutologin()
  {
    try
    {
      if (AutoLogonWpfHelper.RemoveAutologon())
      {
        RemoveAutoLoginVisible = false;
        // Recomputed instead of set to true, because rights or the session may still forbid
        // configuring.
        ConfigureAutoLoginVisible = CanConfigureAutoLogin();
        ConfigureAutoLoginCommand?.RaiseCanExecuteChanged();
        RemoveAutoLoginCommand?.RaiseCanExecuteChanged();
      }
    }
    catch (Exception ex)
    {
      ExceptionNotificationHelper.ShowMessage(ex);
    }
  }

  /// <summary>
  /// Three gates in order: the offline-mode licence module, the OfflineModeEnabled option, then the
  /// host's own check; a null host yields false.
  /// </summary>
  private bool IsOfflineSynchAvalible()
  {
    if (!LicenseWpfHelper.ModuleOfflineMode)
    {
      return false;
    }

    bool offlineModeEnabled = OptionWpfHelper.GetBoolOption("OfflineModeEnabled", false, false, false);
    if (!offlineModeEnabled)
    {
      return false;
    }

    return _mainWindowActions?.IsOfflineSyncEnabled() ?? false;
  }

  private bool CanSynchronizeWithMobileDevices()
  {
    // Without a mobile database the option is not read and the force flag stays set for a later
    // read.
    if (!Model.IsMobileDatabaseEnabled())
    {
      return false;
    }

    bool allowed = OptionWpfHelper.GetBoolOption("UserRightOptionCanSynchronizeMobileDevice", false, _forceNextReloadMobileSync, false);
    // Cleared whatever the option returned, so one forced read follows each change notice.
    _forceNextReloadMobileSync = false;
    return allowed;
  }

  private void OpenAppStore(AppType appType)
  {
    // Any AppType other than Android or iOS throws, and this method does not catch it.
    string? appLink = appType switch
    {
      AppType.AppTypeAndroid => UserProfileBackstageViewResource.AppLinkPlayStore,
      AppType.AppTypeIOs => UserProfileBackstageViewResource.AppLinkAppStore,
      _ => throw new ArgumentOutOfRangeException(nameof(appType), appType, null)
    };

    // A blank store link for the current language leaves the command doing nothing.
    if (string.IsNullOrWhiteSpace(appLink))
    {
      return;
    }
    WebBrowserHelper.OpenUrlInWebBrowser(appLink, Model.SessionId);
  }

  private void OnPictureChanged(PictureBindingObject pictureBindingObject)
  {
    // Edits to other units' pictures are ignored; for this unit the image is reloaded by Id
    // instead of taken from the event payload.
    if (pictureBindingObject.DataId != _userModel.OrganisationUnit.Id)
    {
      return;
    }

    UserProfileImageSource = OrganisationUnitHelper.GetOrganisationUnitImage(App.Client.SessionId, _userModel.OrganisationUnit.Id);
  }

  public override void Dispose()
  {
    // Detaches the handler before disposing so a late change event cannot reach this view model.
    if (_userModel is { })
    {
      _userModel.PropertyChanged -= OnModelPropertyChanged;
      _userModel.Dispose();
    }
  }
}
