/*
 * Part of the password editor's view model: the actions shown on its ribbon, the per-item enabled
 * checks, and the properties the editor binds to. Most actions work on Model.Password.Container,
 * and edits mark the document as changed through _documentOperations. PasswordSeal and
 * ShowOrHidePasswordValues resolve a seal the same way: take the first sealed item, read its seal
 * id, load the seal, and branch on the open type computed for the current user. Each Enabled
 * method returns null, true or false for its item, so the caller can tell a null case apart from a
 * plain false. The commands are created on first read and cached in their backing fields.
 */
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.Ribbon;
using BridaTix.ViewModel;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.ContainerInfo;
using PsrWpfClient.ViewModel.Seal;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using PsrWpfClient.Utils;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.ViewModel.Passwords
{
    /// <summary>
    /// ViewModel for password editing
    /// </summary>
    [PsrRibbonPage("PageStart", 0,
        "GroupPassword", "GroupActions", "GroupRights", "GroupClipboard", "GroupStart", "GroupExtras",
        "GroupPasswordReset")]
    public partial class PasswordEditViewModel : PsrPresetViewModelBase, IDocumentBase, IContainerItemMenu
    {
        /// <summary>
        /// Data model for the password.
        /// </summary>
        public PasswordEditModel Model { get; }

        /// <summary>
        /// Does nothing when the user lacks write rights, the model is read-only, or the password
        /// is not yet saved. Otherwise it shows a modal container-info dialog 600 units wide,
        /// titled with the container's name. The info view model is also kept in
        /// _containerInfoViewModel.
        /// </summary>
        [PsrRibbonItem("GroupExtras", "ContainerInfo", "ImageInfoCombi", 2, false)]
        public void PasswordInfo()
        {
            if (!this.Model.UserCanWrite || Model.IsReadonly || Model.IsNewPassword)
                return;

            // The dialog is created first so the save callback can capture it and close it.
            // Because the usings nest, the info view model is disposed before the dialog.
            using (var dialog = new WpfUiWindowDialogService())
            using (var containerInfoViewModel = _containerInfoViewModel = new ContainerInfoConfigViewModel(
                   (saved) =>
                   {
                       // The saved flag is ignored, so the dialog closes whether or not anything
                       // was saved.
                       dialog.Close();
                   }, Model.Password.Container, OnInfoConfigClose, _documentOperations))
            {
                dialog.ShowDialog(Model.Password.Container.DataName(), containerInfoViewModel, OptionWpfHelper.ApplicationUiScale,
                new DialogOptions(600));
            }
        }

        /// <summary>
        /// Opens the settings as a new document rather than a modal dialog, and is skipped for
        /// unsaved passwords or users without write rights.
        /// </summary>
        [PsrRibbonItem("GroupExtras", "ContainerSettings", "ImagePropertiesCombi", 3, false)]
        public void ContainerSettings()
        {
            if (!this.Model.UserCanWrite || Model.IsNewPassword)
                return;

            // Only the five named option keys are offered for this container.
            var optionsViewModel = new OptionsListViewModel(Model.Password.Container, _documentOperations, false, "SsoAutofill",
                "SsoAutosubmit", "BrowserDefault", "SsoSubdomainMatching", "CredentialCheckRefreshTime");

            _documentOperations.AddDocument(optionsViewModel.GetTitle(), optionsViewModel.GetTitle(), optionsViewModel, false, true, false, true);
        }

        /// <summary>
        /// Carries only the attribute that puts a gallery on the ribbon; its empty body does
        /// nothing when invoked.
        /// </summary>
        [PsrRibbonItem("GroupClipboard", "ClipboardGallery", null, 0, false, ItemType = RibbonItemType.Gallery)]
        public void ClipboardGallery() { }

        [PsrRibbonItem("GroupStart", "StartGalleryPasswordModule", null, 0, false, ItemType = RibbonItemType.Gallery)]
        public void StartGalleryPasswordModule() { }

        /// <summary>
        /// Chooses a seal action from the container's seal state. With no seal found, it offers to
        /// create one. Otherwise it shows the request state, asks for permission, breaks the seal,
        /// or reports an expired release, depending on the open type.
        /// </summary>
        [PsrRibbonItem("GroupRights", "Seal", "ImageSealMulti", 3, false)]
        public async void PasswordSeal()
        {
            // Both stay null unless a sealed item is found, which is why the switch reads sealId
            // with GetValueOrDefault.
            JalrotorSeal sealOrNull = null;
            Guid? sealId = null;

            // This defaults to SealOpenTypeNone (can seal). If the container is not sealed, or no item reports a seal,
            // the user is offered to create a new seal.
            var sealOpenType = SealOpenType.SealOpenTypeNone;
            var container = Model.Password?.Container;
            if (container == null)
                return;

            bool isSealed;
            try
            {
                // A failure while asking the server about the seal state is shown to the user, and
                // the action stops.
                isSealed = container.IsSealed(Model.SessionId);
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
                return;
            }

            if (isSealed)
            {
                // Only the first sealed item is used, even if several items are sealed.
                var itemOrNull = container.Items.FirstOrDefault(i => i.IsSealed(Model.SessionId));
                if (itemOrNull != null)
                {
                    Guid? containerItemId = itemOrNull.Id;
                    sealId = itemOrNull.GetSealId(Model.SessionId);
                    // If the item has no seal id or the seal cannot be loaded, the method returns
                    // without any message.
                    if (!sealId.HasValue)
                        return;
                    sealOrNull = SealUtils.GetSeal(Model.SessionId, sealId.Value);
                    if (sealOrNull == null)
                        return;
                    // The open type depends on the item and on the current user's id, so two users
                    // can get different actions for the same seal.
                    sealOpenType = sealOrNull.GetSealOpenType(Model.SessionId, containerItemId.Value, CurrentSession.User.Id);
                }
            }

            switch (sealOpenType)
            {
                // Both the request-state and the reaction case open the same overview dialog. The
                // dialog's callback reloads the items before closing, so the editor reflects any
                // change made there.
                case SealOpenType.SealOpenTypeViewRequestState: // Allow user to watch own request with detailed status
                case SealOpenType.SealOpenTypeRequestReaction:
                    // If sealId is null, the switch breaks out and the "cannot seal" warning at
                    // the end is shown.
                    if (sealId != null)
                    {
                        using (var dialog = new WpfUiWindowDialogService())
                        {
                            var viewModel = new SealStateOverviewViewModel(sealId.GetValueOrDefault(), container.Id, () =>
                            {
                                InitializeItems();
                                dialog.Close();
                            });

                            dialog.ShowDialog(SealStateViewResource.DialogHead, viewModel, OptionWpfHelper.ApplicationUiScale,
                                SealStateOverviewViewModel.DefaultDialogOptions);
                        }

                        return;
                    }

                    break;
                case SealOpenType.SealOpenTypeRequestPermission: //Give permission to request
                    // Starts a permission request for the seal and ends the action.
                    RequestSealPermission(sealId.GetValueOrDefault());
    
                    return;
                case SealOpenType.SealOpenTypeBreak:
                    // Awaited so the action ends only after the break attempt completes; its
                    // result is not used here.
                    await BreakSeal(sealId.GetValueOrDefault(), true, true);
     
                    return;
                case SealOpenType.SealBrokenExpired:
                    // With AllowMultiBreak, the user is asked whether to request permission again,
                    // and RequestAgain is passed as the dialog's action. Otherwise only an OK
                    // warning appears.
                    if (sealOrNull?.AllowMultiBreak == true)
                    {
                        void RequestAgain()
                        {
                            RequestSealPermission(sealId.GetValueOrDefault());                            
                        }

                        JalrotorMessageBoxHelper.ShowDialog(
                            PasswordEditViewResource.SealReleaseExpiredRequestAgain,
                            PasswordEditViewResource.SealReleaseExpiredHead,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Warning,
                            OptionWpfHelper.ApplicationUiScale,
                            (Action)RequestAgain);
                    }
                    else
                    {
                        JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.SealReleaseExpired,
                            PasswordEditViewResource.SealReleaseExpiredHead,
                            MessageBoxButton.OK,
                            MessageBoxImage.Warning,
                            OptionWpfHelper.ApplicationUiScale);
                    }

                    return;
                case SealOpenType.SealOpenTypeNone:
                    // A new seal is created only if CanSealPassword(true) allows it; otherwise
                    // nothing happens.
                    if (CanSealPassword(true))
                        CreateSeal();
                    return;
                default:
                    // Any open type not listed above is rejected with an exception.
                    throw new ArgumentOutOfRangeException(nameof(sealOpenType), "Not supported open type");
            }

            // Reached only from the first case group when sealId is null.
            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.CanNotSealPassword, PasswordEditViewResource.CanNotSealHead, MessageBoxButton.OK, MessageBoxImage.Warning, OptionWpfHelper.ApplicationUiScale);
        }

        /// <summary>
        /// Toggles display of the secret values, also bound to F12. When the values are hidden and
        /// the container is sealed, the seal check runs first and may stop the reveal. After that,
        /// the method hides the values if they are shown. Otherwise it shows them directly when no
        /// reason is required or the values are cached, and prompts for a reason in every other
        /// case.
        /// </summary>
        [PsrRibbonItem("GroupPassword", "DecryptPassword", "ImageLockMulti", 4, false, KeyGesture = "F12")]
        public async void ShowOrHidePasswordValues()
        {
            var container = Model?.Password?.Container;
            if (container == null)
                return;

            try
            {
                //If showing the password is not allowed due to seal restrictions:
                if (!Model.IsPasswordVisible &&
                    container.IsSealed(Model.SessionId))
                {
                    // Check for seal module
                    if (!LicenseWpfHelper.ModuleSeal)
                    {
                        // Thrown inside the outer try, so it reaches RequestRightKey like any
                        // other failure.
                        throw new JalrotorExceptionLib.JalrotorException("Seal module is not available.",
                            JalrotorExceptionLib.JalrotorExceptionCode.LicenseModuleNotAvailable);
                    }

                    // A null Items list or no sealed item leaves sealId null, and the method
                    // returns.
                    var itemOrNull = container.Items?.FirstOrDefault(i => i.IsSealed(Model.SessionId));
                    var sealId = itemOrNull?.GetSealId(Model.SessionId);
                    if (!sealId.HasValue)
                        return;

                    var seal = SealUtils.GetSeal(Model.SessionId, sealId.Value);
                    if (seal == null)
                        return;

                    var openType = seal.GetSealOpenType(Model.SessionId, itemOrNull.Id, CurrentSession.User.Id);

                    // A successful break does not return; it falls through so the values are shown
                    // in the same call. A failed break stops the action.
                    if(openType == SealOpenType.SealOpenTypeBreak)
                    {
                        if (!await BreakSeal(sealId.Value, true, false))
                            return;
                    }

                    if (openType == SealOpenType.SealOpenTypeRequestPermission)
                    {
                        RequestSealPermission(sealId.Value);
                        return;
                    }

                    // Unlike PasswordSeal, which opens the overview dialog, this branch calls
                    // ViewSealRequestState. Open types not checked here, such as RequestReaction,
                    // fall through to the show logic below.
                    if (openType == SealOpenType.SealOpenTypeViewRequestState)
                    {
                        ViewSealRequestState(sealId.Value);
                        return;
                    }

                    if (openType == SealOpenType.SealBrokenExpired)
                    {
                        // Same expired-release handling as in PasswordSeal: offer a new request
                        // when multiple breaks are allowed, or show an OK warning.
                        if (seal.AllowMultiBreak)
                        {                            
                            void RequestAgain()
                            {
                                RequestSealPermission(sealId.Value);
                            }

                            JalrotorMessageBoxHelper.ShowDialog(
                                PasswordEditViewResource.SealReleaseExpiredRequestAgain,
                                PasswordEditViewResource.SealReleaseExpiredHead,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Warning,
                                OptionWpfHelper.ApplicationUiScale,
                                (Action)RequestAgain);
                        }
                        else
                        {
                            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.SealReleaseExpired,
                                PasswordEditViewResource.SealReleaseExpiredHead,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning,
                                OptionWpfHelper.ApplicationUiScale);
                        }

                        return;
                    }
                }

                //Hide password:
                if (Model.IsPasswordVisible)
                {
                    // Hiding passes an empty reason and no extra argument. UpdateDecryptItem is
                    // handed over as the callback used for the decrypt item.
                    Model.ShowOrHidePasswordValues("", null, UpdateDecryptItem);
                    return;
                }

                //Show password without reason:
                if (!Model.SecretValueRequiresReason())
                {
                    try
                    {
                        // The server can still report an expired seal release here, even though
                        // the seal check above did not stop the reveal.
                        Model.ShowOrHidePasswordValues("", null, UpdateDecryptItem);
                    }
                    catch (JalrotorExceptionLib.JalrotorSealReleaseExpiredException ex)
                    {
                        // The exception carries its own seal id and multi-break flag, so the
                        // dialog choice needs no seal lookup.
                        if (!ex.IsMultiBreakAllowed)
                        {
                            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.SealReleaseExpired,
                                PasswordEditViewResource.SealReleaseExpiredHead,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning,
                                OptionWpfHelper.ApplicationUiScale);
                        }
                        else
                        {
                            void RequestAgain()
                            {
                                RequestSealPermission(ex.SealId);
                            }

                            JalrotorMessageBoxHelper.ShowDialog(
                                PasswordEditViewResource.SealReleaseExpiredRequestAgain,
                                PasswordEditViewResource.SealReleaseExpiredHead,
                                MessageBoxButton.YesNo,
                                MessageBoxImage.Warning,
                                OptionWpfHelper.ApplicationUiScale,
                                (Action)RequestAgain);
                        }

                        // Resets the flag so the view does not report values as visible after the
                        // reveal failed.
                        Model.IsPasswordVisible = false;
                    }

                    // Recomputed after each reveal. It is true only when the notification module
                    // is licensed and at least one trigger alert is filtered to this container's
                    // id. It also runs after the expired-release catch above.
                    Model.Password.Container.HasTriggerAlert = LicenseWpfHelper.ModuleNotificationSystem && NotificationModel
                        .GetTriggerAlerts(App.Client.SessionId, new ListFilter { DataId = Model.Password.Container.Id }).Any();
                    return;
                }

                // check if values already cached
                if (Model.CheckIfPasswordItemValuesCached())
                {
                    // Cached values are shown without asking for a reason.
                    Model.ShowOrHidePasswordValues("", null, UpdateDecryptItem);
                    Model.Password.Container.HasTriggerAlert = LicenseWpfHelper.ModuleNotificationSystem && NotificationModel
                        .GetTriggerAlerts(App.Client.SessionId, new ListFilter { DataId = Model.Password.Container.Id }).Any();
                    return;
                }

                // Asks the user for the reveal reason as a free-text string. The entered value
                // becomes the first argument to ShowOrHidePasswordValues.
                var evm = new EditViewModel("", EditType.EditTypeString,
                    "", PasswordEditViewResource.PasswordRevealReason,
                    OptionWpfHelper.ApplicationUiScale)
                {
                    InfoText = PasswordEditViewResource.PasswordInfoText
                };

                // The prompt is closed only after a successful reveal. On failure, RequestRightKey
                // gets the exception, and this code does not close the prompt.
                evm.ConfirmAction = () =>
                {
                    try
                    {
                        Model.ShowOrHidePasswordValues((string)evm.Value, null, UpdateDecryptItem);
                        evm.CloseAction?.Invoke();
                        Model.Password.Container.HasTriggerAlert = LicenseWpfHelper.ModuleNotificationSystem && NotificationModel
                            .GetTriggerAlerts(App.Client.SessionId, new ListFilter { DataId = Model.Password.Container.Id }).Any();
                    }
                    catch (Exception ex)
                    {
                        RequestRightKey(ex);
                    }
                };

                // Cancelling does nothing beyond what the dialog itself does.
                evm.CancelAction = () => { };
                evm.SetButtons(MessageBoxButton.OKCancel);

                try
                {
                    // The prompt is disposed after ShowDialog returns normally. If showing it
                    // throws, the error is logged and written into the prompt's error text, which
                    // is then made visible.
                    JalrotorMessageBoxHelper.ShowDialog("", "", evm);
                    evm.Dispose();
                }
                catch (Exception ex)
                {
                    DebugHelper.AddDebugEntry(ex, PsrTraceCategories.WpfAndUi);
                    evm.ErrorText = AlleLio.ExceptionHelper.GetExceptionText(ex);
                    evm.ErrorTextVisibility = Visibility.Visible;
                }

            }
            catch (Exception ex)
            {
                // Catches everything from the seal check, the license check and the show or hide
                // calls, and hands it to RequestRightKey.
                RequestRightKey(ex);
            }
        }

        /// <summary>
        /// Returns null while the document is editable. In read-only mode it returns whether the
        /// user may write.
        /// </summary>
        public bool? EditEnabled()
        {
            if (!Model.IsReadonly)
            {
                return null;
            }

            return Model.UserCanWrite;
        }

        /// <summary>
        /// Returns null while editing and true in read-only mode. This is the mirror image of
        /// DiscardEnabled, so at most one of the two is non-null.
        /// </summary>
        public bool? CloseEnabled()
        {
            if (!Model.IsReadonly)
            {
                return null;
            }

            return true;
        }
        
        /// <summary>
        /// Returns null in read-only mode and true while editing.
        /// </summary>
        public bool? DiscardEnabled()
        {
            if (Model.IsReadonly)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Returns null when the model cannot manage items. Otherwise it returns true only for a
        /// writable user on an editable document.
        /// </summary>
        public bool? NewItemEnabled()
        {
            if (!Model.CanManageItems)
            {
                return null;
            }

            return Model.UserCanWrite && !Model.IsReadonly;
        }

        /// <summary>
        /// The URL and memo variants repeat the CanManageItems check and then give the same result
        /// as NewItemEnabled.
        /// </summary>
        public bool? NewUrlItemEnabled()
        {
            if (!Model.CanManageItems)
            {
                return null;
            }

            return NewItemEnabled();
        }

        public bool? NewMemoItemEnabled()
        {
            if (!Model.CanManageItems)
            {
                return null;
            }

            return NewItemEnabled();
        }

        /// <summary>
        /// Returns null in read-only mode. While editing, it follows the user's write right.
        /// </summary>
        public bool? SavePasswordEnabled()
        {
            if (Model.IsReadonly)
            {
                return null;
            }

            return Model.UserCanWrite;
        }

        /// <summary>
        /// Returns null for an unsaved password or when the password-reset scan module is not
        /// licensed; otherwise true.
        /// </summary>
        public bool? CheckCredentialsEnabled()
        {
            if (Model.IsNewPassword)
            {
                return null;
            }
            
            if (!LicenseWpfHelper.ModuleSystemScanForPasswordReset)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unsaved password, and false when a protected item exists.
        /// </summary>
        public bool? PasswordHistoryEnabled()
        {
            if (Model.IsNewPassword)
            {
                return null;
            }

            return !Model.ProtectedItemExisting();
        }

        /// <summary>
        /// Returns null without the notification module or for an unsaved password.
        /// </summary>
        public bool? NotifyEnabled()
        {
            if (!LicenseWpfHelper.ModuleNotificationSystem ||
                Model.IsNewPassword)
            {
                return null;
            }

            return true;
        }

        public bool? PasswordRightsEnabled()
        {
            if (Model.IsNewPassword)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Returns null for an unsaved password; otherwise it follows the write right.
        /// </summary>
        public bool? PasswordInfoEnabled()
        {
            if (Model.IsNewPassword)
            {
                return null;
            }

            return Model.UserCanWrite;
        }

        /// <summary>
        /// Never returns null. It is false for restrictive users or when no password item exists.
        /// </summary>
        public bool? ShowOrHidePasswordValuesEnabled()
        {
            return Model.IsPasswordItemExisting() && !CurrentSession.User.RestrictiveUser;
        }

        /// <summary>
        /// Uses the same conditions as the guard in ContainerSettings, so the ribbon state matches
        /// whether the action would do anything.
        /// </summary>
        public bool? ContainerSettingsEnabled()
        {
            if (!Model.UserCanWrite || Model.IsNewPassword)
                return null;

            return true;
        }

        public DataHeaderViewModel DataHeaderViewModel
        {
            get => _dataHeaderViewModel;
            set
            {
                // SetProperty updates the field and raises the change notification for the header.
                SetProperty(ref _dataHeaderViewModel, value, () => DataHeaderViewModel);
            }
        }

        /// <summary>
        /// The getter tolerates a missing password or container and then returns null. The setter
        /// expects both to exist.
        /// </summary>
        public DateTime? ValidTimeStamp
        {
            get
            {
                return Model.Password?.Container?.ValidTimeStamp;
            }
            set
            {
                // An unchanged value returns early, so the document is not marked as edited.
                if (Model.Password.Container.ValidTimeStamp == value)
                {
                    return;
                }

                //`Kind` information is dropped by user control => add local kind back if needed.
                var newValidTimeStamp = value.CorrectDateTimeKindLocal();

                Model.Password.Container.ValidTimeStamp = newValidTimeStamp;
                RaisePropertyChanged(() => ValidTimeStamp);
                // Any real change to the validity date marks the document as edited.
                _documentOperations.SetDocumentEditingState(this, true);
            }
        }

        public DataFooterViewModel DataFooterViewModel
        {
            get => _dataFooterViewModel;
            set
            {
                SetProperty(ref _dataFooterViewModel, value, () => DataFooterViewModel);
            }
        }

        public Guid ParentId
        {
            get
            {
                return Model.ParentId;
            }
            set
            {
                // The editing flag depends only on a change to a non-empty parent.
                if (Model.ParentId != value)
                {
                    //Clear parent and assume edited document only when setting it to a valid Parent!
                    if (value != Guid.Empty)
                        _documentOperations.SetDocumentEditingState(this, true);
                    //else -> clearing parent is an internal program behaviour!
                }

                // The model is written, the change is raised, and the validation hook runs on
                // every set, even when the value did not change.
                Model.ParentId = value;
                RaisePropertyChanged(() => ParentId);
                //Update any validation rule that rely on the selected parent organisation unit.
                SelectedParentOrganisationUnitIdChanged(value, null);
            }
        }

        public bool PrivateAllowed
        {
            get => _privateIsAllowed;
            set
            {
                SetProperty(ref _privateIsAllowed, value, () => PrivateAllowed);
            }
        }

        public override TemplateGroupBinding SelectedTemplateGroup
        {
            get => Model.SelectedTemplateGroup;
            set
            {
                try
                {
                    // A rejected selection or the same group returns before RaisePropertyChanged,
                    // so no change notification is raised.
                    if (!ValidateAllowedToSelectTemplateGroup() || SelectedTemplateGroup == value)
                        return;
                    else
                        Model.SelectedTemplateGroup = value;
                }
                catch (Exception ex)
                {
                    // After an error is shown, the notification below still runs, so the binding
                    // reads Model.SelectedTemplateGroup again.
                    ExceptionNotificationHelper.ShowMessage(ex);
                }
                RaisePropertyChanged(() => SelectedTemplateGroup);
            }
        }

        /// <summary>
        /// Asks the model on every read and does not cache the result.
        /// </summary>
        public bool UserCanAddTag => Model.UserCanAddTag();

        public bool Prepare()
        {
            // Always reports that the document is ready.
            return true;
        }

        public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImagePasswordMulti");

        /// <summary>
        /// Current scale.
        /// </summary>
        public double Scale
        {
            get => _scale;
            set
            {
                SetProperty(ref _scale, value, () => Scale);
            }
        }

        /// <summary>
        /// Refresh the current container.
        /// </summary>
        public void Refresh()
        {
            // A password that was never saved has nothing to reload, so the refresh is skipped.
            if(Model.IsNewPassword)
                return;
            Initialize();
        }

        /// <summary>
        /// Unique Id for the title.
        /// </summary>
        public string DocumentId => _passwordId == Guid.Empty ? null : GetType()?.ToString() + Convert.ToString(_passwordId);

        /// <summary>
        /// Indicates, whether the expiration date should be used.
        /// </summary>
        public bool UseExpirationDate
        {
            get
            {
                // Returns false when there is no password or container; otherwise it reports
                // whether a validity date is set.
                var container = Model.Password;

                if (container == null)
                    return false;

                return container.Container?.ValidTimeStamp.HasValue == true;
            }
            set
            {
                // The setter requires Model.Password to be set.
                var container = Model.Password.Container;

                // Turning it on always sets the date to now plus one year, replacing any date
                // already set. Turning it off clears the date.
                container.ValidTimeStamp = value == false ? null : DateTime.Now.AddYears(1);
            }
        }

        /// <summary>
        /// Command for opening the generator window
        /// </summary>
        public PsrDelegateCommand<object> ShowPasswordGeneratorCommand => _showPasswordGeneratorCommand ?? (_showPasswordGeneratorCommand = new PsrDelegateCommand<object>(OpenPasswordGenerator, item =>
            {
                // The generator can run only while the document is editable.
                return !Model.IsReadonly;
            }, false));

        public PsrDelegateCommand<object> GeneratePasswordCommand => _generatePasswordCommand ?? (_generatePasswordCommand = new PsrDelegateCommand<object>(GeneratePassword, item =>
            {
                // Generating follows the same read-only rule as the generator window.
                return !Model.IsReadonly;
            }, false));

        /// <summary>
        /// Tag changes are handled only once a password is loaded.
        /// </summary>
        public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand => _dataTagsChangedCommand ?? (_dataTagsChangedCommand = new PsrDelegateCommand<TagControlItemsChangedEventArgs>(DataTagsChanged, (e) => Model.Password != null, null));

        /// <summary>
        /// Close the container editing view.
        /// </summary>
        public PsrDelegateCommand PasswordCloseCommand => _passwordCloseCommand ?? (_passwordCloseCommand = new PsrDelegateCommand(Close));

        /// <summary>
        /// Discard all changes that are not yet saved.
        /// </summary>
        public PsrDelegateCommand PasswordDiscardCommand => _passwordDiscardCommand ?? (_passwordDiscardCommand = new PsrDelegateCommand(() => { PasswordDiscardExecute(); }));

        /// <summary>
        /// Decrypt the password item.
        /// </summary>
        public PsrDelegateCommand PasswordItemDecryptCommand => _passwordItemDecryptCommand ??
            (_passwordItemDecryptCommand = new PsrDelegateCommand(
                ShowOrHidePasswordValues,
                () => Model.IsPasswordItemExisting(), false));

        /// <summary>
        /// Bound to the same Refresh, so unsaved passwords are not reloaded.
        /// </summary>
        public PsrDelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new PsrDelegateCommand(Refresh));
    }
}
