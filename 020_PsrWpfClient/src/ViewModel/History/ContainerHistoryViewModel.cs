/*
 * Shows the change history of one password or document entry as a closable tab and drives its
 * ribbon actions. The constructor builds a password or document history model by history type and
 * wires its property changes to the decrypt button. Initialize loads the model asynchronously and
 * ends in the InitializeFinished callback, which fills the header and updates the ribbon. Decrypt
 * toggles revealing secret values after walking the current container's seal rules and, when
 * needed, asking for a reason. Restore writes an older version back and reloads, while lazily
 * built commands open historical documents, show a quick view and refresh.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;
using PrisaRio;
using System.Threading.Tasks;
using QuaveVia.PsrService;
using PsrClientLayer;
using PsrClientLayer.Utils;
using PsrClientLayer.Models;
using PsrClientLayer.BindingObjects;
using AlleLio.Language;
using BridaTix.Ribbon;
using BridaTix.Enums;
using BridaTix.Helpers;
using JalrotorExceptionLib;
using AlleLio;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.ViewModel.Seal;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ExceptionHandling;
using BridaTix.ViewModel;
using BridaTix.Dialogs;
using PsrWpfClient.Wpf.Commands;
using PsrClientLayer.Extensions;

namespace PsrWpfClient.ViewModel.History
{
    /// <summary>
    /// The ribbon item attributes below belong to the group named here; their ids, such as
    /// "DecryptPassword", are the keys UpdateDecryptButton uses to change a button later.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupHistory")]
    public class ContainerHistoryViewModel : PsrViewModelBase, IDocumentBase
    {
        #region Fields

        /// <summary>
        /// Host of this tab: used to close it, report loading time and reach the ribbon service;
        /// some calls guard it with ?. while others call it directly.
        /// </summary>
        private readonly IDocumentOperations _documentOperations;

        /// <summary>
        /// Fixed at construction; chooses which model is built and which header image
        /// InitializeFinished sets, and changes the rules in RestoreEnabled.
        /// </summary>
        private readonly HistoryType _historyType;

        private readonly Guid _dataId;

        /// <summary>
        /// Set from the result of Model.LoadAsync in Initialize and reset to false when loading
        /// fails; it gates the open-document command and, for document histories, the restore
        /// button.
        /// </summary>
        private bool _isDocumentHistoryActivated = false;

        private double _scale;

        /// <summary>
        /// Backing fields for commands that their properties create on first read and reuse
        /// afterwards.
        /// </summary>
        private PsrDelegateCommand _addCompareItemCommand;
        private PsrDelegateCommand<ContainerHistoryBinding> _closePanelCommand;
        private PsrDelegateCommand _refreshCommand;
        private PsrDelegateCommand _quickViewCommand;
        private PsrDelegateCommand<ContainerItemBinding> _openHistoricalDocumentCommand;
        private PsrDelegateCommand _selectionChangedCommand;

        #endregion

        #region Construction

        public ContainerHistoryViewModel(Guid dataId, HistoryType historyType, IDocumentOperations documentOperations)
        {
            _documentOperations = documentOperations;

            _historyType = historyType;
            _dataId = dataId;
            // Passwords get a PasswordHistoryModel and documents a DocumentHistoryModel, both for
            // the same data id.
            switch (_historyType)
            {
                case HistoryType.HistoryTypePassword:
                    Model = new PasswordHistoryModel(dataId);
                    break;
                case HistoryType.HistoryTypeDocuments:
                    Model = new DocumentHistoryModel(dataId);
                    break;
            }

            // The header prefixes the shown entry with the history caption; its image and data are
            // filled only once loading ends, in InitializeFinished.
            DataHeaderViewModel = new DataHeaderViewModel(false, _documentOperations)
            {
                Prefix = HistoryViewResource.HistoryFor
            };

            // Keeps the ribbon's decrypt button in step with the model's password visibility;
            // Dispose removes this handler again.
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        #endregion

        #region Properties

        public ImageSource TabImage => ImageResourceHelper.GetImageSource("ImageHistorieMulti");

        /// <summary>
        /// Identifies the open tab as the full type name followed by the data id in its hyphenated
        /// 36-character form, or null when the id is Guid.Empty.
        /// </summary>
        public string DocumentId
        {
            get
            {
                if (_dataId == Guid.Empty)
                {
                    return null;
                }
                else
                {
                    return this.GetType()?.ToString() + Convert.ToString(_dataId);
                }
            }
        }

        public double Scale
        {
            get => _scale;
            set => SetProperty(ref _scale, value, () => Scale);
        }

        public ContainerHistoryModel Model { get; }

        public DataHeaderViewModel DataHeaderViewModel { get; set; }

        /// <summary>
        /// Adding a compare item and closing a panel act directly on the model; the view model adds
        /// nothing to them.
        /// </summary>
        public PsrDelegateCommand AddCompareItemCommand => _addCompareItemCommand ?? (_addCompareItemCommand = new PsrDelegateCommand(Model.AddCompareItem));

        public PsrDelegateCommand<ContainerHistoryBinding> ClosePanelCommand => _closePanelCommand ?? (_closePanelCommand = new PsrDelegateCommand<ContainerHistoryBinding>(Model.ClosePanel));

        public PsrDelegateCommand RefreshCommand => _refreshCommand ?? (_refreshCommand = new PsrDelegateCommand(Refresh));

        public PsrDelegateCommand QuickViewCommand => _quickViewCommand ?? (_quickViewCommand = new PsrDelegateCommand(ShowQuickView));

        /// <summary>
        /// The can-execute lambda reads _isDocumentHistoryActivated at each query, so historical
        /// documents open only after a load that reported document history as active.
        /// </summary>
        public PsrDelegateCommand<ContainerItemBinding> OpenHistoricalDocumentCommand => _openHistoricalDocumentCommand ?? (_openHistoricalDocumentCommand = 
                                                    new PsrDelegateCommand<ContainerItemBinding>(OpenHistoricalDocument, 
                                                                                                 c => _isDocumentHistoryActivated));
        /// <summary>
        /// A selection change only asks the ribbon to query can-execute again, so the Restore and
        /// Decrypt states follow the selected version.
        /// </summary>
        public PsrDelegateCommand SelectionChangedCommand => _selectionChangedCommand ?? (_selectionChangedCommand = new PsrDelegateCommand(OnSelectionChanged));

        #endregion

        #region Methods

        [PsrRibbonItem("GroupHistory", "Close", "ImageArrowLeftMulti", 0, true, KeyGesture = "ESC")]
        public void Close()
        {
            // With no host given, closing does nothing.
            _documentOperations?.CloseDocument(this);
        }

        [PsrRibbonItem("GroupHistory", "DecryptPassword", "ImageLockMulti", 1, false, UseCommandManager = false)]
        public void Decrypt()
        {
            // Any exception escaping the steps below is shown to the user, and the finally block
            // refreshes the decrypt button on every exit, early returns included.
            try
            {
                // Never set to anything but false, so both alert checks below take the
                // GetTriggerAlerts branch and count any alert for the container, read or unread.
                var showUnreadNotificationsOnly = false;
                // When values are already shown, the button acts as hide: passing false hides them
                // with no seal or reason checks.
                if (Model.IsPasswordVisible)
                {
                    Model.DecryptPasswordValues(!Model.IsPasswordVisible);
                    return;
                }

                var selectedHistoryItemBinding = Model.SelectedHistoryItem.ContainerBinding;

                // The newest entry by container timestamp counts as the current version;
                // isCurrentVersionSelected compares its container id with the selected one.
                var firstHistoryItemBinding = Model.History.OrderByDescending(e => e.History.Container.TimeStamp).FirstOrDefault();

                var containerData = Model.Data as JalrotorContainer;
                var isCurrentLockedContainer = containerData.IsSealed(Model.SessionId);
                var isCurrentVersionSelected = selectedHistoryItemBinding.Container.Id == firstHistoryItemBinding?.ContainerBinding?.Container?.Id;

                // Seal rules apply only when the current container is sealed for this session,
                // whichever version is selected.
                if (isCurrentLockedContainer)
                {
                    // The seal id comes from the first sealed item of the container; when there is
                    // no such item or no seal, the method stops without a message.
                    var containerItem = containerData?.Items?.FirstOrDefault(i => i.IsSealed(Model.SessionId));
                    var sealId = containerItem?.GetSealId(Model.SessionId);

                    if (sealId == null)
                    {
                        return;
                    }

                    var seal = SealUtils.GetSeal(Model.SessionId, sealId.Value);
                    if (seal == null)
                    {
                        return;
                    }

                    var openType = seal.GetSealOpenType(Model.SessionId, containerItem.Id, CurrentSession.User.Id);

                    // An older version can be revealed only when the user has already broken the
                    // seal; otherwise a warning is shown and nothing is decrypted. For the current
                    // version, the open type decides the next step below.
                    if (openType != SealOpenType.SealBrokenByUser && !isCurrentVersionSelected)
                    {
                        JalrotorMessageBoxHelper.ShowDialog(HistoryViewResource.HistoryPasswordRevealWarningRestorePassword,
                                                       HistoryViewResource.HistoryPasswordRevealWarningRestorePasswordTitle,
                                                       MessageBoxButton.OK,
                                                       MessageBoxImage.Warning,
                                                       OptionWpfHelper.ApplicationUiScale);
                        return;
                    }

                    // Break: the user confirms, and only then does the code go on to the reason
                    // check and decryption; a refusal stops here.
                    if (openType == SealOpenType.SealOpenTypeBreak)
                    {
                        var seald = BreakSealQuestion(sealId.Value);
                        if (!seald)
                        {
                            return;
                        }
                    }
                    else if (openType == SealOpenType.SealOpenTypeRequestPermission)
                    {
                        // Requesting permission and viewing the request state each open their own
                        // dialog and end Decrypt without revealing anything.
                        RequestSealPermission(sealId.Value);
                        return;
                    }
                    else if (openType == SealOpenType.SealOpenTypeViewRequestState)
                    {
                        ViewSealRequestState(sealId.Value);
                        return;
                    }
                    else if (openType == SealOpenType.SealBrokenExpired)
                    {
                        // An expired release either offers to request again, when the seal allows
                        // repeated breaking, or only informs; both end here. Any other open type,
                        // such as a seal the user has broken, falls through to the reason check.
                        if (seal.AllowMultiBreak)
                        {
                            Action requestAgain = () => RequestSealPermission(sealId.Value);
                            JalrotorMessageBoxHelper.ShowDialog(PasswordEditViewResource.SealReleaseExpiredRequestAgain,
                                                           PasswordEditViewResource.SealReleaseExpiredHead,
                                                           MessageBoxButton.YesNo,
                                                           MessageBoxImage.Warning,
                                                           OptionWpfHelper.ApplicationUiScale,
                                                           requestAgain);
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

                // Values that need no reason are decrypted right away, with visibility flipped to
                // shown.
                if (!Model.SecretValueRequiresReason(selectedHistoryItemBinding))
                {
                    Model.DecryptPasswordValues(!Model.IsPasswordVisible);
                    return;
                }

                // With cached values no reason is asked; after decrypting, the container's alert
                // flag is refreshed from the notification service.
                if (Model.CheckIfPasswordItemValuesCached())
                {
                    Model.DecryptPasswordValues(!Model.IsPasswordVisible);
                    var hasAlert = showUnreadNotificationsOnly
                        ? NotificationModel.HasTriggerAlertUnread(App.Client.SessionId, selectedHistoryItemBinding.Container.Id)
                        : NotificationModel.GetTriggerAlerts(App.Client.SessionId,
                                                             new ListFilter
                                                             {
                                                                 DataId = selectedHistoryItemBinding.Container.Id
                                                             }).Any();

                    selectedHistoryItemBinding.Container.HasTriggerAlert = hasAlert;
                }
                else
                {
                    // Otherwise a reason dialog is shown, and its confirm action runs the
                    // decryption with the typed reason.
                    var evm = new EditViewModel("",
                                                EditType.EditTypePassword,
                                                "",
                                                PasswordEditViewResource.PasswordRevealReason,
                                                OptionWpfHelper.ApplicationUiScale)
                    {
                        InfoText = PasswordEditViewResource.PasswordInfoText
                    };
                    evm.ConfirmAction = () =>
                    {
                        try
                        {
                            // The reason goes with the decrypt call; the dialog is closed only
                            // when that call succeeds.
                            Model.DecryptPasswordValues(!Model.IsPasswordVisible, (string)evm.Value);
                            evm.CloseAction?.Invoke();

                            var hasAlert = showUnreadNotificationsOnly
                            ? NotificationModel.HasTriggerAlertUnread(App.Client.SessionId, selectedHistoryItemBinding.Container.Id)
                            : NotificationModel.GetTriggerAlerts(App.Client.SessionId,
                                                                 new ListFilter
                                                                 {
                                                                     DataId = selectedHistoryItemBinding.Container.Id
                                                                 }).Any();

                            selectedHistoryItemBinding.Container.HasTriggerAlert = hasAlert;
                        }
                        catch (Exception exception)
                        {
                            // On failure the values are hidden again and the error is shown;
                            // CloseAction was not reached, so the dialog stays open.
                            Model.HidePasswordValues();
                            exception.ShowMessage();
                        }
                    };

                    evm.SetButtons(MessageBoxButton.OKCancel);
                    try
                    {
                        JalrotorMessageBoxHelper.ShowDialog("",
                                                       "",
                                                       evm,
                                                       false);
                        // The dialog model is disposed after ShowDialog returns; when ShowDialog
                        // throws, it is not disposed and the error is written to its error text
                        // instead.
                        evm.Dispose();
                    }
                    catch (Exception exception)
                    {
                        DebugHelper.AddDebugEntry(exception, PsrTraceCategories.Client, "Decrypt");
                        evm.ErrorText = ExceptionHelper.GetExceptionText(exception);
                        evm.ErrorTextVisibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception exception)
            {
                exception.ShowMessage();
            }
            finally
            {
                UpdateDecryptButton();
            }
        }

        /// <summary>
        /// Asks the user to confirm breaking the seal. The flag is set only by the confirm action
        /// handed to the dialog and read after ShowDialog returns; a missing container or an empty
        /// seal id returns false with no dialog. The seal is not broken here.
        /// </summary>
        private bool BreakSealQuestion(Guid sealId)
        {
            if (Model.SelectedHistoryItem.ContainerBinding.Container == null || sealId == Guid.Empty)
            {
                return false;
            }

            var breakSeal = false;
            Action confirmBreakSeal = () =>
            {
                breakSeal = true;
            };

            JalrotorMessageBoxHelper.ShowDialog( PasswordEditViewResource.BreakSeal,
                                            PasswordEditViewResource.BreakSealHead,
                                            MessageBoxButton.YesNo,
                                            MessageBoxImage.Information,
                                            OptionWpfHelper.ApplicationUiScale, confirmBreakSeal);

            return breakSeal;
        }

        /// <summary>
        /// Lets the user ask for permission to open a sealed entry: checks that the seal may be
        /// broken again and that a request may be sent, collects a non-blank reason, then sends the
        /// request on a background task.
        /// </summary>
        private void RequestSealPermission(Guid sealId)
        {
            var selectedPassword = Model.SelectedHistoryItem.ContainerBinding.Container;
            if (selectedPassword == null || sealId == Guid.Empty)
            {
                return;
            }

            // A seal that cannot be broken again gets a warning and no request.
            if (!SealUtils.CanMultiBreak(Model.SessionId, sealId))
            {
                JalrotorMessageBoxHelper.ShowDialog(ExceptionResource.SealReleaseBroken,
                                               ExceptionResource.WarningTitle,
                                               MessageBoxButton.OK,
                                               MessageBoxImage.Warning,
                                               OptionWpfHelper.ApplicationUiScale);
                return;
            }

            try
            {
                // Throws a JalrotorException, which is shown to the user, when a request may not
                // be sent now.
                SealUtils.CheckIfCanSendRequest(Model.SessionId, sealId);
            }
            catch (JalrotorException ex)
            {
                ex.ShowMessage();
                return;
            }

            // Written by the dialog's actions; it stays empty, or becomes null on cancel, unless
            // the user confirms a non-blank text.
            string breakReason = "";
            var evm = new EditViewModel(PasswordEditViewResource.PasswordSealedReleaseReason,
                                        EditType.EditTypePassword,
                                        "",
                                        PasswordEditViewResource.PasswordStartSealRelease,
                                        OptionWpfHelper.ApplicationUiScale)
            {
                InputWidth = 620.0d
            };

            // Validates on each edit: blank or whitespace text shows the reason hint, any other
            // text clears it.
            evm.ValueChanged = (object val) =>
            {
                if (string.IsNullOrWhiteSpace((string)val))
                {
                    evm.ErrorText = PasswordEditViewResource.SealRequestReasonPlausi;
                    evm.ErrorTextVisibility = Visibility.Visible;
                }
                else
                {
                    evm.ErrorText = null;
                    evm.ErrorTextVisibility = Visibility.Collapsed;
                }
            };

            evm.SetButtons(MessageBoxButton.OKCancel);

            // Confirm repeats the check, since the text may never have been edited; only a
            // non-blank reason closes the dialog.
            evm.ConfirmAction = () =>
            {
                breakReason = (string)evm.Value;
                if (string.IsNullOrWhiteSpace(breakReason))
                {
                    evm.ErrorText = PasswordEditViewResource.SealRequestReasonPlausi;
                    evm.ErrorTextVisibility = Visibility.Visible;
                }
                else
                {
                    evm.CloseAction?.Invoke();
                }
            };

            evm.CancelAction = () =>
            {
                breakReason = null;
            };

            evm.Value = evm.Value;
            JalrotorMessageBoxHelper.ShowDialog("",
                                           "",
                                           evm,
                                           false);

            // Blank, empty or null here means the dialog ended without a confirmed reason.
            if (string.IsNullOrWhiteSpace(breakReason))
                return;

            try
            {
                // Captured on the calling thread before Task.Run, so the continuation runs back on
                // this synchronization context, where the wait indicator and dialogs are handled.
                // FromCurrentSynchronizationContext throws when there is no current context, and
                // the catch below shows that error.
                var taskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                App.Client.ShowApplicationWaitIndicator(PasswordEditViewResource.SendingSealRequest);
                Task.Run(() =>
                {
                    // Runs off the UI thread with the captured sealId, selectedPassword and
                    // breakReason.
                    SealUtils.SendSealPermissionRequest(Model.SessionId, sealId, selectedPassword, breakReason);
                }).ContinueWith(r =>
                {
                    App.Client.HideApplicationWaitIndicator();
                    // Only JalrotorException failures are shown. Other faults just hide the wait
                    // indicator, with no message.
                    if (r.IsFaulted == false && r.Exception == null)
                    {
                        JalrotorMessageBoxHelper.ShowDialog(PasswordListViewResource.ReleaseRequestSaved,
                                                        PasswordListViewResource.ReleaseRequestSavedHead,
                                                        MessageBoxButton.OK,
                                                        MessageBoxImage.Information,
                                                        OptionWpfHelper.ApplicationUiScale);
                    }
                    else if (r.Exception?.InnerException is JalrotorException)
                    {
                        r.Exception.InnerException.ShowMessage();
                    }
                }, taskScheduler);
            }
            catch (Exception ex)
            {
                ex.ShowMessage();
            }
        }

        /// <summary>
        /// Opens the request-state overview for the seal in a modal dialog; the view model gets the
        /// dialog's Close method so it can close itself, and the dialog service is disposed when
        /// the using block ends.
        /// </summary>
        private void ViewSealRequestState(Guid sealId)
        {
            var selectedPassword = Model.SelectedHistoryItem.ContainerBinding.Container;
            if (selectedPassword == null || sealId == Guid.Empty)
            {
                return;
            }

            using (var dialog = new WpfUiWindowDialogService())
            {
                var vm = new SealStateOverviewViewModel(sealId,
                                                        selectedPassword.Id,
                                                        dialog.Close);
                dialog.ShowDialog(SealStateViewResource.DialogHead, vm, OptionWpfHelper.ApplicationUiScale, SealStateOverviewViewModel.DefaultDialogOptions);
            }
        }

        private void ShowQuickView()
        {
            // The quick view applies only when the selected version was changed by an organisation
            // unit user; with no selection or another kind of unit, nothing opens.
            if (!(Model.SelectedHistoryItem?.ContainerBinding.Container.ChangedOrganisationUnit is JalrotorOrganisationUnitUser organisationUnitUser))
                return;

            using (var dialog = new WpfUiWindowDialogService())
            {
                // The nested using blocks dispose the quick display, then the preview, then the
                // dialog service, once the dialog has closed.
                using (var organisationUnitUserPreviewViewModel = new OrganisationUnitPreviewViewModel(_documentOperations, true))
                {
                    // The preview also loads the user's parent unit, and gets the user before the
                    // quick display wraps it.
                    organisationUnitUserPreviewViewModel.DataHeaderViewModel.LoadParentOrganisationUnit = true;
                    organisationUnitUserPreviewViewModel.ChangeData(organisationUnitUser);
                    using (var dqdvm = new DataQuickDisplayViewModel(organisationUnitUserPreviewViewModel, dialog.Close))
                    {
                        // Window size and minimum size come from the quick display model, and
                        // holding the space key calls its KeepOpen.
                        dialog.ShowDialog(HistoryViewResource.QuickView, dqdvm,
                                          OptionWpfHelper.ApplicationUiScale,
                                          new DialogOptions(dqdvm.GetWindowWidth, dqdvm.GetWindowHeight, dqdvm.GetWindowMinWidth, dqdvm.GetWindowMinHeight)
                                          {
                                              ShowTitle = true,
                                              ShowIcon = true,
                                              WindowStyle = WindowStyle.None,
                                              OnSpaceKeyHeld = dqdvm.KeepOpen
                                          });
                    }
                }
            }
        }

        /// <summary>
        /// Static and fed by the command parameter; a null binding or container returns quietly.
        /// Document links open in the default program, other documents are downloaded first, and
        /// failures are shown to the user.
        /// </summary>
        private static void OpenHistoricalDocument(ContainerItemBinding containerItemBinding)
        {
            try
            {
                var container = containerItemBinding?.ContainerItem.Container;
                if (container == null)
                {
                    return;
                }

                if (container.IsDocumentLink())
                {
                    DocumentsHelper.OpenInDefaultProgram(container);
                }
                else
                {
                    DocumentsHelper.DownloadAndOpen(container);
                }
            }
            catch (Exception exception)
            {
                exception.ShowMessage();
            }
        }

        /// <summary>
        /// Switches the ribbon item declared for Decrypt between hide and reveal: label and glyph
        /// follow Model.IsPasswordVisible, so visible values give "HidePassword" with the unlock
        /// image.
        /// </summary>
        private void UpdateDecryptButton()
        {
            _documentOperations.RibbonService?.UpdateBarItem("DecryptPassword", new UpdateBarItem
            {
                LanguageResource = Model.IsPasswordVisible ? "HidePassword" : "DecryptPassword",
                Glyph = Model.IsPasswordVisible ? "ImageUnlockMulti" : "ImageLockMulti"
            });
        }

        /// <summary>
        /// Reacts to one model property only, so other model changes leave the ribbon alone.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Model.IsPasswordVisible))
                return;

            UpdateDecryptButton();
        }

        private void OnSelectionChanged()
        {
            _documentOperations?.RibbonService?.UpdateCommandCanExecute();
        }

        /// <summary>
        /// Nothing to prepare; always reports ready.
        /// </summary>
        public bool Prepare()
        {
            return true;
        }

        /// <summary>
        /// async void, so callers such as Refresh return before loading finishes, and exceptions
        /// are handled here. It first loads the model, passing a delegate that reads the document
        /// history option, and keeps the result; then it runs Model.Initialize through
        /// ExecuteFuncAsync with InitializeFinished as callback and the open-document command.
        /// </summary>
        public async void Initialize()
        {
            try
            {
                _isDocumentHistoryActivated = await Model.LoadAsync(() =>
                {
                    return OptionWpfHelper.GetBoolOption("ConfigDocumentHistorie", true, true, false);
                });

                await Model.ExecuteFuncAsync(() =>
                {
                    Model.Initialize(InitializeFinished, OpenHistoricalDocumentCommand);
                });
            }
            catch (Exception exception)
            {
                // A failed load disables historical document opening and closes the tab before
                // showing the error.
                _isDocumentHistoryActivated = false;
                _documentOperations.CloseDocument(this);
                exception.ShowMessage();
            }
        }

        /// <summary>
        /// Called back by the model with the loading time once initialization is done: sets the
        /// header image by history type, hands the loaded data to the header, reports the time to
        /// the host and has the ribbon re-evaluate its commands.
        /// </summary>
        private void InitializeFinished(long loadingTime)
        {
            switch (_historyType)
            {
                case HistoryType.HistoryTypePassword:
                    DataHeaderViewModel.DataImage = ImageResourceHelper.GetImageSource("ImagePasswordHistory");
                    break;
                case HistoryType.HistoryTypeDocuments:
                    DataHeaderViewModel.DataImage = ImageResourceHelper.GetImageSource("ImageDocumentHistory");
                    break;
            }

            DataHeaderViewModel.ChangeData(Model.Data);

            _documentOperations?.AddLoadingTime(loadingTime);
            _documentOperations?.RibbonService?.UpdateCommandCanExecute();
        }

        /// <summary>
        /// Each activation change re-syncs the decrypt button with this tab's model.
        /// </summary>
        public void ActiveChanged(bool isActive)
        {
            UpdateDecryptButton();
        }

        [PsrRibbonItem("GroupHistory", "Restore", "ImageResetCombi", 2, false, UseCommandManager = false)]
        public void Restore()
        {
            // Nothing happens without restore rights, on the current version or with no selection.
            if (!Model.UserCanRestore || Model.SelectedHistoryItemIsCurrentVersion || Model.SelectedHistoryItem == null)
                return;

            // Set only by the confirm action given to the dialog, and read after the dialog
            // returns.
            var doRestore = false;
            Action confirmRestore = () =>
            {
                doRestore = true;
            };

            JalrotorMessageBoxHelper.ShowDialog(HistoryViewResource.RestoreHistoryMessage,
                                        HistoryViewResource.RestoreHistory,
                                        MessageBoxButton.OKCancel,
                                        MessageBoxImage.Question,
                                        OptionWpfHelper.ApplicationUiScale,
                                        confirmRestore);

            // Caption inserted into the success message, chosen by the model's history type.
            var item = Model.HistoryType == HistoryType.HistoryTypeDocuments
                ? HistoryViewResource.HistoryDocument
                : HistoryViewResource.HistoryPassword;

            if (doRestore)
            {
                try
                {
                    // Only password and document histories have a restore. Refresh then reloads
                    // the history without waiting, so the success message can appear while loading
                    // is still running.
                    if (Model.HistoryType == HistoryType.HistoryTypePassword)
                    {
                        Model.RestorePassword();
                    }
                    else if (Model.HistoryType == HistoryType.HistoryTypeDocuments)
                    {
                        Model.RestoreDocument();
                    }
                    Refresh();

                    JalrotorMessageBoxHelper.ShowDialog(string.Format(HistoryViewResource.RestoreSucceed, item),
                                                   HistoryViewResource.RestoreSucceedTitle,
                                                   MessageBoxButton.OK,
                                                   MessageBoxImage.Information,
                                                   OptionWpfHelper.ApplicationUiScale);
                }
                catch (Exception exception)
                {
                    exception.ShowMessage();
                }
            }
        }

        /// <summary>
        /// Returns null for document histories instead of true or false; password histories enable
        /// decrypt only when a password item exists and the user is not restrictive.
        /// </summary>
        public bool? DecryptEnabled()
        {
            if (Model.HistoryType == HistoryType.HistoryTypeDocuments)
            {
                return null;
            }

            return Model.HasPasswordItem && !CurrentSession.User.RestrictiveUser;
        }

        /// <summary>
        /// Restore needs restore rights and an older version selected; document histories also need
        /// document history to have been activated by the last load.
        /// </summary>
        public bool? RestoreEnabled()
        {
            if (_historyType == HistoryType.HistoryTypeDocuments)
            {
                return _isDocumentHistoryActivated && Model.UserCanRestore && !Model.SelectedHistoryItemIsCurrentVersion;
            }

            return Model.UserCanRestore && !Model.SelectedHistoryItemIsCurrentVersion;
        }

        /// <summary>
        /// A refresh during a running load is ignored; otherwise Initialize starts a new load and
        /// returns at once.
        /// </summary>
        public void Refresh()
        {
            if (Model.IsLoading)
            {
                return;
            }
            Initialize();
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// Removes the handler added in the constructor, then disposes the model and the header; a
        /// null Model skips only the model part.
        /// </summary>
        public override void Dispose()
        {
            if (Model != null)
            {
                Model.PropertyChanged -= OnModelPropertyChanged;
                Model?.Dispose();
            }
            DataHeaderViewModel?.Dispose();
        }
        #endregion
    }
}
