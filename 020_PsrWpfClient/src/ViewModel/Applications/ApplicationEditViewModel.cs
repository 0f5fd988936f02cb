/*
 * Backs the tab that creates or edits one application entry of type RDP, SSO, SSH, web or SAML.
 * The public constructors build an ApplicationEditModel, and InitializeViewModel wires the model's
 * events and the footer. The document host then drives the tab through Prepare, Initialize,
 * ActiveChanged, Refresh and Dispose. Ribbon attributes bind the command methods, and the matching
 * *Enabled methods return null where a command does not apply, or a bool otherwise. The read-only
 * flag on the model splits viewing from editing: Edit and Save toggle it, and IsApplicationChanged
 * reports the dirty state to the host. Save runs layered checks, an optional rights change when
 * the parent unit moves, and then the model save.
 */
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Base;
using PsrClientLayer.Enums;
using PsrClientLayer.Models;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Ribbon;
using QuaveVia.PsrService;
using PsrSsoIpcLib;
using PsrSsoLib;
using PsrSsoServiceLib;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.View;
using PsrWpfClient.View.SSO;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;
using PsrWpfClient.Wpf.Services;
using PsrWpfClient.Utils;
using QuaveVia;
using System.Collections.ObjectModel;
using BridaTix.ViewModel;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.IO;
using System.Xml;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Applications
{
    /// <summary>
    /// Places the view model's commands on one ribbon page. The group names listed here are the
    /// same ones that the PsrRibbonItem attributes on the command methods below name as their first
    /// argument.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit", "GroupRights", "GroupSso", "GroupStart")]
    public class ApplicationEditViewModel : PsrPresetViewModelBase, IDocumentBase
    {
        #region private variables

        /// <summary>
        /// Host services for this tab, used to close and rename it, mark it as edited, show the
        /// no-access view and refresh ribbon command states. The private constructor sets it, and
        /// every public constructor chains to that one.
        /// </summary>
        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// Set only by the id-based constructor. It stays Guid.Empty for the constructors that take
        /// an application type, which makes DocumentId return null for those tabs.
        /// </summary>
        private readonly Guid _applicationId;

        private double _scale;

        /// <summary>
        /// Only the container constructor assigns this, replacing a null argument with a no-op. In
        /// the other constructors it stays null, which is why Save's finally block invokes it with
        /// ?. .
        /// </summary>
        private readonly Action _afterSafeAction;
        /// <summary>
        /// Turns true in InitializeViewModel's finally block, even when initialization returned
        /// false or threw. ActiveChanged refreshes the application helper only after this is set.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Computed by CheckPrivateAllowed. SetDefaultOu reads it to decide whether the user's own
        /// id may become the parent unit.
        /// </summary>
        private bool _privateIsAllowed;
        /// <summary>
        /// Accessed through ConnectedApplication, whose setter disposes the previous instance.
        /// Dispose releases the current one.
        /// </summary>
        private PsrViewModelBase _connectedApplication;

        private DataFooterViewModel _dataFooterViewModel;
        private string _eventName;
        private bool _isNewApplication;
        /// <summary>
        /// Local copy of Model.WebSettings.IsUrlRegex. InitializeViewModel seeds it when web
        /// settings exist, so the getter never has to touch WebSettings.
        /// </summary>
        private bool _webSettingsIsUrlRegex;
        private bool _isSessionRecordingVisible;
        private string _certificateFilePath;
        private string _samlXmlConfigurationFilePath;
        #endregion

        /// <summary>
        /// Write-only flag that forwards the dirty state to the host. If there is no host, the
        /// assignment is ignored.
        /// </summary>
        public bool IsApplicationChanged
        {
            set { _documentOperations?.SetDocumentEditingState(this, value); }
        }

        #region ModelBinding

        /// <summary>
        /// The read-only state lives on the model. Because Edit, Save, Discard and Close decide
        /// their enabled state from it, every real change also asks the ribbon service to update
        /// command states, passing an empty name list.
        /// </summary>
        public bool IsReadonly
        {
            get { return Model.IsReadonly; }
            set
            {
                if (IsReadonly != value)
                {
                    Model.IsReadonly = value;
                    RaisePropertyChanged(() => IsReadonly);
                    _documentOperations.RibbonService?.UpdateCommandCanExecute(Array.Empty<string>());
                }
            }
        }

        /// <summary>
        /// Resolution fields can be edited only in edit mode with smart sizing off.
        /// OnApplicationSettingChanged raises a change for this derived property, because the
        /// model's settings do not notify it directly.
        /// </summary>
        public bool IsRdpResolutionEnabled
        {
            get { return !IsReadonly && !Model.RdpSettings.SmartSizing; }
        }

        /// <summary>
        /// When false, the current user's own id is not accepted as the parent unit of a new
        /// application. See SetDefaultOu and the private-data check in Save.
        /// </summary>
        public bool PrivateAllowed
        {
            get => _privateIsAllowed;
            set => SetProperty(ref _privateIsAllowed, value, () => PrivateAllowed);
        }

        /// <inheritdoc />
        public override TemplateGroupBinding SelectedTemplateGroup
        {
            get => Model.SelectedTemplateGroup;
            set
            {
                // If the base check ValidateAllowedToSelectTemplateGroup fails, the new group is
                // dropped without any notification, so a bound selector keeps showing the old
                // value. Assigning the current value also returns early.
                if (!ValidateAllowedToSelectTemplateGroup() || SelectedTemplateGroup == value)
                {
                    return;
                }

                Model.SelectedTemplateGroup = value;
                RaisePropertyChanged(() => SelectedTemplateGroup);
            }
        }


        /// <summary>
        /// Replacing the value disposes the old view model first, so each instance assigned here is
        /// owned by this class until it is replaced or Dispose runs.
        /// </summary>
        private PsrViewModelBase ConnectedApplication
        {
            get => _connectedApplication;
            set
            {
                _connectedApplication?.Dispose();
                _connectedApplication = value;
            }
        }


        public DataHeaderViewModel DataHeaderViewModel { get; }

        public DataFooterViewModel DataFooterViewModel
        {
            get { return _dataFooterViewModel; }
            private set
            {
                _dataFooterViewModel = value;
                RaisePropertyChanged(() => DataFooterViewModel);
            }
        }

        /// <summary>
        /// Mirrored onto the model and set only by CreateDataFooter, from the DisplayFooterArea
        /// option.
        /// </summary>
        public bool IsFooterVisible
        {
            get { return Model.IsFooterVisible; }
            private set
            {
                Model.IsFooterVisible = value;
                RaisePropertyChanged(() => IsFooterVisible);
            }
        }

        public string EventName
        {
            get { return _eventName; }
            set
            {
                _eventName = value;
                RaisePropertyChanged(() => EventName);
            }
        }

        public bool IsNewApplication
        {
            get { return _isNewApplication; }
            set
            {
                _isNewApplication = value;
                RaisePropertyChanged(() => IsNewApplication);
            }
        }

        /// <summary>
        /// Switching the flag rewrites the stored URL so it still matches literally. For example,
        /// the URL a.b becomes a\.b when turned on, and Regex.Unescape gives a.b back when turned
        /// off. The model flag is written before the URL, and the local field last.
        /// </summary>
        public bool WebSettingsIsUrlRegex
        {
            get => _webSettingsIsUrlRegex;
            set
            {
                Model.WebSettings.IsUrlRegex = value;
                Model.WebSettings.Url = value ? Regex.Escape(Model.WebSettings.Url) : Regex.Unescape(Model.WebSettings.Url);
                _webSettingsIsUrlRegex = value;
                RaisePropertyChanged(() => WebSettingsIsUrlRegex);
            }
        }


        public ApplicationEditModel Model { get; }

        /// <summary>
        /// Picks the ribbon glyph for Save by application type. RDP and any unlisted type fall back
        /// to the remote desktop image. ActiveChanged pushes the same image names to the ribbon.
        /// </summary>
        public ImageSource SaveImageSource => Model.Application.ApplicationType switch
        {
            JalrotorApplicationType.MtoApplicationSso => ImageResourceHelper.GetImageSource("ImageSsoCheck"),
            JalrotorApplicationType.MtoApplicationSsh => ImageResourceHelper.GetImageSource("ImageSshCheck"),
            JalrotorApplicationType.MtoApplicationWeb => ImageResourceHelper.GetImageSource("ImageCloudCheck"),
            JalrotorApplicationType.MtoApplicationSaml => ImageResourceHelper.GetImageSource("ImageSamlCheck"),
            _ => ImageResourceHelper.GetImageSource("ImageRemoteDesktopCheck")
        };
        /// <summary>
        /// Picks the ribbon glyph for Edit by application type, falling back to the remote desktop
        /// edit image.
        /// </summary>
        public ImageSource EditImageSource => Model.Application.ApplicationType switch
        {
            JalrotorApplicationType.MtoApplicationSso => ImageResourceHelper.GetImageSource("ImageSsoEdit"),
            JalrotorApplicationType.MtoApplicationSsh => ImageResourceHelper.GetImageSource("ImageSshEdit"),
            JalrotorApplicationType.MtoApplicationSaml => ImageResourceHelper.GetImageSource("ImageSamlEdit"),
            _ => ImageResourceHelper.GetImageSource("ImageRemoteDesktopEdit")
        };

        /// <summary>
        /// Proxy for the model's parent unit id. The setter always writes the value, raises the
        /// change and calls the base handler SelectedParentOrganisationUnitIdChanged with a null
        /// second argument, whether or not the id differs.
        /// </summary>
        public Guid ParentId
        {
            get { return Model.ParentOrganisationUnitId; }
            set
            {
                if (Model.ParentOrganisationUnitId != value)
                {
                    // Only a real change marks the tab as edited. A default unit picked by
                    // SetDefaultOu after InitializeViewModel has cleared the flag therefore leaves
                    // a new tab marked as edited.
                    IsApplicationChanged = true;
                }

                Model.ParentOrganisationUnitId = value;
                RaisePropertyChanged(() => ParentId);
                SelectedParentOrganisationUnitIdChanged(value, null);
            }
        }

        public bool IsSessionRecordingVisible
        {
            get => _isSessionRecordingVisible;
            set => SetProperty(ref _isSessionRecordingVisible, value, nameof(IsSessionRecordingVisible));
        }

        public bool UserCanAddTag => Model.UserCanAddTag();

        /// <summary>
        /// True when a public constructor caught an exception while building the view model. The
        /// error has already been shown to the user at that point.
        /// </summary>
        public bool ExceptionOnCreation { get; private set; }

        public string SamlCertificateFilePath
        {
            get => _certificateFilePath;
            set
            {
                _certificateFilePath = value;
                RaisePropertyChanged(() => SamlCertificateFilePath);
            }
        }

        public string SamlXmlConfigurationFilePath
        {
            get => _samlXmlConfigurationFilePath;
            set
            {
                _samlXmlConfigurationFilePath = value;
                RaisePropertyChanged(() => SamlXmlConfigurationFilePath);
            }
        }

        #endregion

        #region Main-Methods

        /// <summary>
        /// Every public constructor chains here. The header view model is created before Model
        /// exists, and the public constructors fill it later through ChangeData.
        /// </summary>
        private ApplicationEditViewModel(IDocumentOperations documentOperations) : base(false)
        {
            _documentOperations = documentOperations;
            DataHeaderViewModel = new DataHeaderViewModel(false, documentOperations);
        }


        /// <param name="applicationType">Der Typ der Applikation</param>
        /// <param name="documentOperations"></param>
        public ApplicationEditViewModel(JalrotorApplicationType applicationType, IDocumentOperations documentOperations) : this(documentOperations)
        {
            try
            {
                // New-application path. The model is built from the type alone, and
                // DataRightWriteLost is handed to it as a callback that forces a discard without
                // asking the user.
                IsNewApplication = true;
                Model = new ApplicationEditModel(applicationType) { DataRightWriteLost = DataRightWriteLost };

                // The result is ignored here because an unreadable-application outcome only
                // applies to existing applications. InitializeViewModel returns false only when
                // IsNewApplication is false.
                InitializeViewModel();
                // The Loaded event name is set only if the model comes up editable.
                if (!IsReadonly)
                {
                    EventName = "Loaded";
                }

                // A new application has no stored entity yet, so the header shows a placeholder
                // with the resource name, the current time and the chosen type.
                var app = new JalrotorApplication { Name = ApplicationEditViewResource.NewApplication, TimeStamp = DateTime.Now, ApplicationType = Model.Application.ApplicationType };

                DataHeaderViewModel.ChangeData(app);
            }
            catch (Exception e)
            {
                ExceptionOnCreation = true;
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }


        /// <param name="containerId">Die Container in die erstellt werden soll</param>
        /// <param name="applicationType">Der Typ der Applikation</param>
        /// <param name="documentOperations"></param>
        /// <param name="afterSafeAction">Aktion, die nach einem Speichern ausgeführt werden soll</param>
        public ApplicationEditViewModel(Guid containerId, JalrotorApplicationType applicationType, IDocumentOperations documentOperations,
           Action afterSafeAction = null) : this(applicationType, documentOperations)
        {
            // Runs after the type-based constructor, so Model already exists when the container id
            // is added. A null action becomes a no-op delegate.
            _afterSafeAction = afterSafeAction ?? (() => { });
            Model.AddContainerId(containerId);
        }

        /// <param name="applicationId">Die Id der Applikation die bearbeitet werden soll</param>
        /// <param name="documentOperations"></param>
        public ApplicationEditViewModel(Guid applicationId, IDocumentOperations documentOperations) : this(documentOperations)
        {
            try
            {
                _applicationId = applicationId;
                // Guid.Empty means a new application. The model receives the opposite flag as its
                // second argument.
                IsNewApplication = applicationId == Guid.Empty;

                Model = new ApplicationEditModel(applicationId, !IsNewApplication)
                {
                    DataRightWriteLost = DataRightWriteLost
                };

                AddTabDocumentOptions(applicationId, documentOperations);

                // False means the model reports no read access for an existing application. The
                // no-access view has already been shown, so the edit-mode switch and the header
                // update are skipped.
                if (!InitializeViewModel())
                {
                    return;
                }

                // The tab opens straight in edit mode only if the user may edit and the
                // EditTabAfterOpening option is on. Otherwise it stays as the model initialised
                // it.
                if (Model.UserCanEdit && OptionWpfHelper.EditTabAfterOpening)
                {
                    IsReadonly = false;
                }

                if (!IsReadonly)
                {
                    EventName = "Loaded";
                }

                // For an empty id the header shows the same placeholder as a new application.
                // Otherwise it shows the loaded entity.
                var app = applicationId == Guid.Empty
                    ? new JalrotorApplication { Name = ApplicationEditViewResource.NewApplication, TimeStamp = DateTime.Now, ApplicationType = Model.Application.ApplicationType }
                    : Model.Application.Application;

                DataHeaderViewModel.ChangeData(app);
            }
            catch (Exception e)
            {
                ExceptionOnCreation = true;
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        #endregion

        #region Ribbon-Commands

        /// <summary>
        /// Zeigt die Galerie der Applikations-Module.
        /// </summary>
        [PsrRibbonItem("GroupStart", nameof(StartGalleryApplicationModule), null, 1, false, ItemType = RibbonItemType.Gallery)]
        public void StartGalleryApplicationModule()
        {
        }

        /// <summary>
        /// Wechselt in den bearbeiten Modus.
        /// </summary>
        [PsrRibbonItem("GroupEdit", nameof(Edit), "ImageRemoteDesktopEdit", 0, true)]
        public void Edit()
        {
            // EditEnabled returns null unless the tab is read-only, so this toggle switches into
            // edit mode. The four listed commands are then re-evaluated, because each one reads
            // IsReadonly.
            ChangeReadonly();
            _documentOperations.RibbonService?.UpdateCommandCanExecute(nameof(Edit), nameof(Save), nameof(Close), nameof(Discard));
        }

        /// <summary>
        /// Schließt das Bearbeitungsfenster.
        /// </summary>
        [PsrRibbonItem("GroupEdit", nameof(Close), "ImageArrowLeftMulti", 1, false, KeyGesture = "ESC")]
        public void Close()
        {
            // Hands the tab straight to the host. Unlike Discard, this method makes no dirty check
            // of its own.
            _documentOperations?.CloseDocument(this);
        }

        /// <summary>
        /// Speichert die Änderungen an der Applikation.
        /// </summary>
        [PsrRibbonItem("GroupEdit", nameof(Save), "ImageRemoteDesktopCheck", 0, true, KeyGesture = "CTRL+S")]
        public async void Save()
        {
            // Type-specific checks run first and outside the try block, before the IsSaving guard.
            // A second Save while a save is running still reports these errors.
            CheckPlausi(out var errors);

            if (errors.Any())
            {
                // The dash prefix is added only for two or more messages. For example, ["A", "B"]
                // becomes "- A" and "- B" on separate lines, while a single message stays plain.
                if (errors.Count > 1)
                {
                    for (var i = 0; i < errors.Count; i++)
                    {
                        errors[i] = $@"- {errors[i]}";
                    }
                }

                JalrotorMessageBoxHelper.ShowDialog($"{ApplicationEditViewResource.InvalidApplicationConfiguration}\n{string.Join(Environment.NewLine, errors)}",
                    ApplicationEditViewResource.InvalidApplicationConfigurationHead, MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);

                return;
            }

            // Re-entrancy guard. Save is async void and may await the rights update below, so
            // another Save can arrive meanwhile. IsSaving is set before that await and cleared in
            // finally.
            if (Model.IsSaving)
            {
                return;
            }

            Model.IsSaving = true;
            // Moves the validity stamp to the end of its local day before any further check. The
            // adjustment stays on the model even if a later check aborts the save.
            Model.Application.ValidTimeStamp = Model.Application.ValidTimeStamp.LocalEndOfDay();

            try
            {
                // From here on, every early return still passes through finally, which resets
                // IsSaving and runs the after-save action, even though nothing was saved.
                if (!Model.CheckIfSelectedParentUnitNotEmpty())
                {
                    JalrotorMessageBoxHelper.ShowDialog(ApplicationEditViewResource.ParentUnitPlausibilityEmpty, ApplicationEditViewResource.ParentUnitPlausibilityEmptyTitle,
                        MessageBoxImage.Stop, OptionWpfHelper.ApplicationUiScale);
                    return;
                }

                // Putting a new application under the user's own id requires the private-data
                // option. The user then sees a rights error, and the save stops.
                if (Model.IsNewApplication && ParentId == CurrentSession.User.Id && !OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData", false, true))
                {
                    JalrotorMessageBoxHelper.ShowDialog(ApplicationEditViewResource.NoRightPrivateApplications,
                                       ExceptionResource.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);
                    return;
                }

                // The rights and move checks apply only when the parent unit has changed since
                // loading.
                if (Model.OuHasChanged)
                {
                    var parentOrganisationUnit = OrganisationUnitHelper.GetCachedOrganisationUnit(App.Client.SessionId, Model.ParentOrganisationUnitId);
                    var hasChangedRights = false;
                    List<JalrotorDataRight> newRights = null;
                    var crm = ChangeRightsMode.DoNotChangeRights;

                    // Only existing applications can keep, overwrite or expand rights on a move.
                    // They get the prompt only if the target unit is cached and the helper permits
                    // changing rights while moving.
                    if (!Model.IsNewApplication)
                    {
                        if (parentOrganisationUnit != null && OuChangeHelper.CheckIfCanChangeRightsWhileMoving(parentOrganisationUnit))
                        {
                            var cancel = false;

                            // The chosen action writes crm or cancel through the closures. If the
                            // dialog closes without a choice, crm stays DoNotChangeRights and the
                            // save goes on without touching rights.
                            ActionSelectionHelper.ShowActionSelectionHelper(ChangeRightsResource.Header, ChangeRightsResource.ChangeRightsQuestion,
                                new List<SelectionAction>
                                {
                                    new SelectionAction { DisplayText = ChangeRightsResource.DoNotChangeRights, ExecuteAction = () => crm = ChangeRightsMode.DoNotChangeRights },
                                    new SelectionAction { DisplayText = ChangeRightsResource.OverwriteRights, ExecuteAction = () => crm = ChangeRightsMode.OverwriteRights },
                                    new SelectionAction { DisplayText = ChangeRightsResource.ExpandRights, ExecuteAction = () => crm = ChangeRightsMode.ExpandRights },
                                    new SelectionAction { DisplayText = ChangeRightsResource.Cancel, ExecuteAction = () => cancel = true }
                                });

                            if (cancel)
                            {
                                return;
                            }
                        }

                        // A new application never reaches the prompt, so crm is still
                        // DoNotChangeRights here and no rights are applied to it.
                        hasChangedRights = crm != ChangeRightsMode.DoNotChangeRights;

                        // With a non-default mode, the rights are taken from the target unit. A
                        // null result turns the change off, so the save continues without applying
                        // rights.
                        if (hasChangedRights)
                        {
                            try
                            {
                                if (parentOrganisationUnit != null)
                                {
                                    newRights = OuChangeHelper.GetNewDataRights(parentOrganisationUnit, JalrotorEntityObjectType.EntityObjectTypeApplication, Guid.Empty);

                                    if (newRights == null)
                                    {
                                        hasChangedRights = false;
                                    }
                                }
                            }
                            catch (JalrotorException e)
                            {
                                // A canceled rights request ends the save silently. Any other
                                // JalrotorException is rethrown and shown by the outer catch.
                                if (e.ExceptionCode == JalrotorExceptionCode.RequestCanceled)
                                {
                                    return;
                                }

                                throw;
                            }
                        }
                    }

                    // These checks run for new and existing applications alike. A failed move
                    // check stops the save with a dialog.
                    if (!Model.CheckIfParentUnitCanMove())
                    {
                        JalrotorMessageBoxHelper.ShowDialog(ApplicationEditViewResource.ParentUnitPlausibilityNoRights, ApplicationEditViewResource.ParentUnitPlausibilityNoRightsTitle,
                            MessageBoxImage.Stop, OptionWpfHelper.ApplicationUiScale);
                        return;
                    }

                    // A missing append right on the target unit throws. The outer catch shows the
                    // exception.
                    if (!Model.HasAppendRight(Model.ParentOrganisationUnitId))
                    {
                        throw new JalrotorExceptionRight(@$"VerifyObjectRight: Insufficient right", JalrotorExceptionCode.InsufficientRight);
                    }

                    // The rights are applied in the background and awaited before the entity is
                    // saved. This is the only await in Save, and the UI stays responsive while it
                    // runs.
                    if (hasChangedRights)
                    {
                        await AsyncHelper.ExecuteFuncAsync(() =>
                        {
                            RightHelper.ApplyRightsForObjects(App.Client.SessionId,
                                new List<JalrotorApplication> { Model.Application.Application }, newRights, crm);
                        });
                    }
                }

                var errorMessages = new List<string>();

                // A second validation owned by the model. Its messages get the same dash
                // formatting and dialog as CheckPlausi's.
                if (!Model.Plausi(ref errorMessages))
                {
                    if (errorMessages.Count > 1)
                    {
                        for (var i = 0; i < errorMessages.Count; i++)
                        {
                            errorMessages[i] = $@"- {errorMessages[i]}";
                        }
                    }

                    JalrotorMessageBoxHelper.ShowDialog($"{ApplicationEditViewResource.InvalidApplicationConfiguration}\n{string.Join(Environment.NewLine, errorMessages)}",
                        ApplicationEditViewResource.InvalidApplicationConfigurationHead, MessageBoxButton.OK, MessageBoxImage.Exclamation, OptionWpfHelper.ApplicationUiScale);

                    return;
                }

                // Captured before SaveApplication, so the SSO refresh below depends on the state
                // from before the save.
                var isNew = Model.IsNewApplication;

                // The callback receives null on success. Any exception is shown through the UI
                // thread, because the callback may run elsewhere.
                Model.SaveApplication(ex =>
                {
                    if (ex == null)
                    {
                        return;
                    }
                    PsrBindableBase.RunOnUiThread(() => { ExceptionNotificationHelper.ShowMessage(ex, true); });
                });

                // Save is enabled only in edit mode, so this toggle always returns the tab to
                // read-only, after the dirty flag is cleared.
                IsApplicationChanged = false;

                ChangeReadonly();
                _documentOperations?.RibbonService?.UpdateCommandCanExecute(Array.Empty<string>());

                // A new application had no footer until now. Calling CreateDataFooter here creates
                // one, or replaces an existing one, before header and footer are fed the saved
                // entity.
                CreateDataFooter();
                DataHeaderViewModel.ChangeData(Model.Application?.Application);
                DataFooterViewModel?.ChangeData(Model.Application?.Application);

                // Only an existing SSO application triggers the IPC refresh. It runs
                // asynchronously with the current user name and database.
                if (!isNew && Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationSso)
                {
                    Model.ExecuteFuncAsync(() =>
                    {
                        IpcSender.RefreshData(CurrentSession.User?.UserName, CurrentSession.DatabaseName);
                    });
                }

                if (OptionWpfHelper.CloseTabAfterSaving)
                {
                    _documentOperations?.CloseDocument(this);
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
                // After a concurrent-change conflict the tab is marked as not active.
                // DiscardChanges then skips its confirmation prompt for this tab.
                if (e is JalrotorException { ExceptionCode: JalrotorExceptionCode.DataHasBeenChangedConcurrentlyByOtherUser })
                {
                    _documentOperations.SetDataNotActive(this, true);
                }
            }
            finally
            {
                // Runs on success, on every early return and after errors, so the container
                // callback fires even when nothing was stored.
                Model.IsSaving = false;
                _afterSafeAction?.Invoke();
            }
        }

        /// <summary>
        /// Verwirft die Änderungen an der Applikation.
        /// </summary>
        [PsrRibbonItem("GroupEdit", nameof(Discard), "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            // Passing false means the tab is not forced to discard, so the user may be asked to
            // confirm before changes are dropped.
            DiscardChanges(false);
            _documentOperations?.RibbonService?.UpdateCommandCanExecute(nameof(Edit), nameof(Save), nameof(Close), nameof(Discard));
        }

        /// <summary>
        /// Zeigt die Rechte der Applikation.
        /// </summary>
        [PsrRibbonItem("GroupRights", nameof(Rights), "ImageReleaseMulti", 0, false)]
        public void Rights()
        {
            // Opens the rights as a separate document for the current entity. RightsEnabled
            // returns null for new applications, which have no stored entity yet.
            var viewModel = new DataRightViewModel(Model.Application.Application, _documentOperations);
            _documentOperations.AddDocument(DataRightModel.GetDisplayName(Model.Application.Application),
                DataRightModel.GetDisplayHeader(Model.Application.Application),
                viewModel, false);
        }

        /// <summary>
        /// Erstellt die SSO Konfiguration für diese Anwendung.
        /// </summary>
        [PsrRibbonItem("GroupSso", nameof(CreateSsoConfig), "ImageApplicationRecordMulti", 0, false)]
        public async void CreateSsoConfig()
        {
            // Window monitoring starts before the chooser opens and stops in the chooser's Closed
            // handler.
            var sso = new SsoService();
            sso.StartWindowMonitoring();

            var items = new ObservableCollection<SsoExecuteItem>();

            // One selectable item per enum value. Each display text comes from the resource entry
            // named after that value.
            foreach (JalrotorContainerItemType type in Enum.GetValues(typeof(JalrotorContainerItemType)))
            {
                items.Add(new SsoExecuteItem
                {
                    ExecuteType = SsoExecuteItemType.SsoExecuteItemTypeContainerItemType,
                    ItemType = type,
                    DisplayText = BridaTix.Helpers.LanguageHelper.GetStringResourceByName(type.ToString(), typeof(ContainerItemEditViewResource))
                });
            }

            // The main window is hidden and the method waits 100 ms before the chooser opens. The
            // Closed handler shows the main window again.
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Hide();
                await Task.Delay(100);
            }

            var ssoChooseWindow = new SsoConfigWindow(items);

            // A named local function, so that the Closed handler can unsubscribe exactly this
            // delegate. Each selected window config replaces the model's SSO config.
            void WindowSelectedEvent(object s, WindowSelectedEventArgs e)
            {
                Model.SetSsoConfig(e.Config);
            }

            ssoChooseWindow.WindowSelectedEvent += WindowSelectedEvent;

            ssoChooseWindow.Closed += (s, e) =>
            {
                ssoChooseWindow.WindowSelectedEvent -= WindowSelectedEvent;
                sso.StopWindowMonitoring();

                // A config may have been chosen, which changes HasSsoConfig, so the delete and
                // test commands are re-evaluated.
                _documentOperations.RibbonService?.UpdateCommandCanExecute(nameof(DeleteSsoConfig), nameof(TestSsoConfig));
                if (Application.Current.MainWindow != null)
                {
                    Application.Current.MainWindow.Show();
                }
            };

            // Show is non-modal. The method returns at once, and all cleanup happens in the Closed
            // handler.
            ssoChooseWindow.Show();
        }

        /// <summary>
        /// Löscht die SSO Konfiguration für diese Anwendung.
        /// </summary>
        [PsrRibbonItem("GroupSso", nameof(DeleteSsoConfig), "ImageDeleteCombi", 1, false)]
        public void DeleteSsoConfig()
        {
            // Resetting to an empty SsoConfig makes HasSsoConfig drive the delete and test
            // commands. Both are refreshed right after.
            Model.SetSsoConfig(new SsoConfig());
            _documentOperations?.RibbonService?.UpdateCommandCanExecute(nameof(DeleteSsoConfig));
            _documentOperations?.RibbonService?.UpdateCommandCanExecute(nameof(TestSsoConfig));
        }

        /// <summary>
        /// Testet die SSO Konfiguration für diese Anwendung.
        /// </summary>
        [PsrRibbonItem("GroupSso", nameof(TestSsoConfig), "ImageTaskMulti", 2, false)]
        public async void TestSsoConfig()
        {
            // Without SSO settings there is nothing to test, and the command returns silently.
            if (Model?.SsoSettings?.SsoSettings == null)
            {
                return;
            }

            try
            {
                // The user sees the instruction dialog before the test begins, because the dialog
                // returns only when closed.
                JalrotorMessageBoxHelper.ShowDialog(ApplicationEditViewResource.TestSsoConfig, ApplicationEditViewResource.TestSsoConfigTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // The test runs off the UI thread. Exceptions other than JalrotorException are
                // reported as the target window not being found.
                await Task.Run(() =>
                {
                    var clientSso = new SsoService();
                    clientSso.AddConfig(Model.SsoSettings.SsoSettings);
                    clientSso.TestSsoConfig(Model.SsoSettings.SsoSettings);

                    clientSso.Dispose();
                });
            }
            catch (JalrotorException e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
            catch (Exception)
            {
                JalrotorMessageBoxHelper.ShowDialog(ApplicationEditViewResource.CouldNotFindWindow, ApplicationEditViewResource.SsoTestConfig, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
        #endregion

        #region Ribbon-CanExecute

        /// <summary>
        /// Each ribbon state method returns null where the command does not fit the current mode or
        /// type. Edit fits only in read-only mode, and then depends on UserCanEdit.
        /// </summary>
        public bool? EditEnabled()
        {
            if (!IsReadonly)
            {
                return null;
            }

            return Model.UserCanEdit;
        }

        /// <summary>
        /// Close fits only in read-only mode. In edit mode, Discard takes its place.
        /// </summary>
        public bool? CloseEnabled()
        {
            if (!IsReadonly)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Save fits only in edit mode, and then depends on UserCanEdit, the same as Discard below.
        /// </summary>
        public bool? SaveEnabled()
        {
            if (IsReadonly)
            {
                return null;
            }

            return Model.UserCanEdit;
        }

        public bool? DiscardEnabled()
        {
            if (IsReadonly)
            {
                return null;
            }

            return Model.UserCanEdit;
        }

        /// <summary>
        /// A new application has no stored entity whose rights could be shown.
        /// </summary>
        public bool? RightsEnabled()
        {
            if (Model.IsNewApplication)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Fits only SSO applications, and is enabled only in edit mode.
        /// </summary>
        public bool? CreateSsoConfigEnabled()
        {
            return Model.Application.ApplicationType != JalrotorApplicationType.MtoApplicationSso ? null : !IsReadonly;
        }

        public bool? DeleteSsoConfigEnabled()
        {
            if (Model.Application.ApplicationType != JalrotorApplicationType.MtoApplicationSso)
            {
                return null;
            }

            // Deleting needs edit mode and an existing config. Testing below needs only the
            // config, so it also works read-only.
            return !IsReadonly && Model.HasSsoConfig;
        }

        public bool? TestSsoConfigEnabled()
        {
            if (Model.Application.ApplicationType != JalrotorApplicationType.MtoApplicationSso)
            {
                return null;
            }

            return Model.HasSsoConfig;
        }

        #endregion

        #region private

        /// <summary>
        /// Called by both main constructors and by Refresh. It returns false only for an existing
        /// application the user cannot read. The finally block clears the dirty flag and marks the
        /// tab as initialized, even on false or an exception.
        /// </summary>
        private bool InitializeViewModel()
        {
            try
            {
                var canRead = Model.Initialize();
                if (!Model.IsNewApplication && !canRead)
                {
                    _documentOperations.ShowNoAccessView(this, true);
                    return false;
                }

                if (Model.WebSettings != null)
                {
                    _webSettingsIsUrlRegex = Model.WebSettings.IsUrlRegex;
                }

                // Model events feed this view model's notifications and the dirty flag. Dispose
                // removes both handlers.
                Model.PropertyChanged += OnModelPropertyChanged;
                Model.ApplicationSettingChanged += OnApplicationSettingChanged;

                // New applications get a footer only after their first save.
                if (!Model.IsNewApplication)
                {
                    CreateDataFooter();
                }

                _documentOperations.AddLoadingTime(Model.LoadingTime);

                // CheckPrivateAllowed, and with it SetDefaultOu, is deferred until the dispatcher
                // reaches ContextIdle, after the work already queued. Initialize also calls it
                // directly.
                Application.Current.Dispatcher.BeginInvoke(new Action(CheckPrivateAllowed), DispatcherPriority.ContextIdle);
                // TabImage reads the model, which exists only from this point on.
                RaisePropertyChanged(() => TabImage);

                if (!IsNewApplication)
                {
                    _ = Model.Application?.Application;
                }
                _documentOperations?.ApplicationHelper?.UpdateApplicationFromActiveViewModelAsync(0);

                return true;
            }
            finally
            {
               IsApplicationChanged = false;
               _isInitialized = true;
            }
        }

        /// <summary>
        /// Every model property name is re-raised on this view model, so bindings to same-named
        /// properties here update. When the Application property changes, the tab is renamed on the
        /// dispatcher thread.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(e.PropertyName);
            if (e.PropertyName.Equals(nameof(ApplicationEditModel.Application)))
            {
                Application.Current?.Dispatcher?.Invoke(() => _documentOperations.RenameDocument(this, Model.Application.Name));
            }
        }

        /// <summary>
        /// Any settings change marks the tab as edited and refreshes IsRdpResolutionEnabled, which
        /// depends on the smart-sizing setting.
        /// </summary>
        private void OnApplicationSettingChanged(object sender, EventArgs e)
        {
            IsApplicationChanged = true;
            RaisePropertyChanged(nameof(IsRdpResolutionEnabled));
        }

        /// <summary>
        /// Disposes any previous footer first. When the DisplayFooterArea option is off, the footer
        /// is cleared to null. Otherwise a new footer is initialized and shown with the current
        /// entity.
        /// </summary>
        private void CreateDataFooter()
        {
            DataFooterViewModel?.Dispose();

            IsFooterVisible = OptionWpfHelper.GetBoolOption("DisplayFooterArea", false);

            if (!IsFooterVisible)
            {
                DataFooterViewModel = null;
                return;
            }

            DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.Application, _documentOperations);
            DataFooterViewModel.Initialize();

            DataFooterViewModel.ChangeData(Model.Application.Application);
        }

        /// <summary>
        /// Private data is allowed with the option set. Without the option, a new application gets
        /// false, and an existing one gets true only if its parent already is the user's own id.
        /// The default unit is chosen next, because it depends on this result.
        /// </summary>
        private void CheckPrivateAllowed()
        {
            if (OptionWpfHelper.GetBoolOption("UserRightOptionCanUsePrivateData", false))
            {
                PrivateAllowed = true;
            }
            else if (Model.IsNewApplication)
            {
                PrivateAllowed = false;
            }
            else
            {
                PrivateAllowed = CurrentSession.User.Id == Model.ParentOrganisationUnitId;
            }

            SetDefaultOu();
        }

        /// <summary>
        /// For a new application the order is: the host filter's parent, then the model's default
        /// unit, then clearing the user's own id when that is not allowed. For example, if the
        /// filter yields the user's own id and PrivateAllowed is false, the default unit is used
        /// instead.
        /// </summary>
        private void SetDefaultOu()
        {
            if (Model.IsNewApplication)
            {
                var parentId = GetParentIdFromFilter(_documentOperations);

                if (parentId != Guid.Empty)
                {
                    if (PrivateAllowed || parentId != CurrentSession.User.Id)
                    {
                        ParentId = parentId;
                        return;
                    }
                }

                var ou = Model.GetDefaultOrganisationUnit();

                if (ou != null)
                {
                    ParentId = ou.Id;
                    return;
                }

                if (!PrivateAllowed && ParentId == CurrentSession.User.Id)
                {
                    ParentId = Guid.Empty;
                }
            }
            else
            {
                // Reassigning the same id still runs the ParentId setter's notification and base
                // handler, which syncs any bound selector.
                ParentId = Model.ParentOrganisationUnitId;
            }
        }

        /// <summary>
        /// Only RDP with a custom resolution has checks here. A height and width of 0 yield two
        /// messages. Any type not listed throws ArgumentOutOfRangeException.
        /// </summary>
        private void CheckPlausi(out List<string> errors)
        {
            errors = new List<string>();

            switch (Model.Application.ApplicationType)
            {
                case JalrotorApplicationType.MtoApplicationRdp:
                    if (Model.RdpSettings.SelectedResolution == ApplicationRdpSettingsBinding.RemoteResolution.ResolutionOwn)
                    {
                        if (Model.RdpSettings.DesktopHeight == 0)
                        {
                            errors.Add(ApplicationEditViewResource.ResolutionHeighMustNotNull);
                        }

                        if (Model.RdpSettings.DesktopWidth == 0)
                        {
                            errors.Add(ApplicationEditViewResource.ResolutionWidthMustNotNull);
                        }
                    }
                    break;
                case JalrotorApplicationType.MtoApplicationSso:
                    break;
                case JalrotorApplicationType.MtoApplicationWeb:
                    break;
                case JalrotorApplicationType.MtoApplicationSsh:
                    break;
                case JalrotorApplicationType.MtoApplicationSaml:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(Model.Application.ApplicationType), Model.Application.ApplicationType, @"Unsupported ApplicationType");
            }
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Every caller relies on knowing the current mode, because this call flips the flag rather
        /// than setting it.
        /// </summary>
        private void ChangeReadonly()
        {
            IsReadonly = !IsReadonly;
        }

        /// <summary>
        /// A null result from the dialog means cancel and keeps the old parameters. The dialog is
        /// closed either way. The view model is disposed once ShowDialog returns.
        /// </summary>
        private void EditStartupArguments()
        {
            var dialog = new WpfUiWindowDialogService(nameof(EditStartupArguments));

            void CloseAction(string startupArgs)
            {
                if (startupArgs != null)
                {
                    Model.SsoSettings.ExecuteParameters = startupArgs;
                }
                dialog.Close();
            }

            using (var viewModel = new ApplicationEditStartupArgumentsViewModel(Model.SsoSettings.ExecuteParameters, CloseAction))
            {
                dialog.ShowDialog(ApplicationEditViewResource.EditStartupArgumentsTitle, viewModel,
                    OptionWpfHelper.ApplicationUiScale, new DialogOptions(600, 600));
            }
        }

        /// <summary>
        /// The checker starts from the current URL. Its pattern replaces the URL only when the user
        /// applied it, and the dialog closes in both cases.
        /// </summary>
        private void OpenRegexChecker()
        {
            var dialog = new WpfUiWindowDialogService(nameof(OpenRegexChecker));
            var viewModel = new RegExCheckerViewModel(Model.WebSettings.Url) { ShowButtons = true };
            viewModel.RegExConfigurationClose += (s, args) =>
            {
                if (args.IsAppyed)
                {
                    Model.WebSettings.Url = args.Pattern;
                }

                dialog?.Close();
            };
            dialog.ShowDialog(RegExCheckerViewResource.Title, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600, 350));
        }

        /// <summary>
        /// A forced discard that never asks and ignores the close-after-discard option. Only a new
        /// application closes.
        /// </summary>
        private void DataRightWriteLost()
        {
            DiscardChanges(true, true);
        }

        /// <summary>
        /// The confirmation is skipped when the tab is not marked as edited, is marked as not
        /// active, or the discard is forced. A new application always closes. A failure closes a
        /// new tab and otherwise falls through to the read-only reset.
        /// </summary>
        private void DiscardChanges(bool forceDiscard, bool ignoreCloseOption = false)
        {
            if (_documentOperations.DocumentIsEditing(this) && !_documentOperations.DataNotActive(this) && !forceDiscard && !AskIfDocumentClosingIsAllowed())
            {
                return;
            }

            try
            {
                Model.DiscardChanges();
                if (Model.IsNewApplication || (!ignoreCloseOption && OptionWpfHelper.GetBoolOption("CloseTabAfterDiscarding", true)))
                {
                    _documentOperations?.CloseDocument(this);
                    return;
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
                if (IsNewApplication)
                {
                    _documentOperations?.CloseDocument(this);
                    return;
                }
            }

            IsReadonly = true;
            IsApplicationChanged = false;

            _documentOperations?.RibbonService?.UpdateCommandCanExecute(Array.Empty<string>());

            // Raised again so the parent selector shows the restored parent id.
            RaisePropertyChanged(() => ParentId);
        }

        #endregion

        #region DataTags

        /// <summary>
        /// Created lazily and cached in the field below.
        /// </summary>
        public PsrDelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand => _dataTagsChangedCommand ?? (_dataTagsChangedCommand = new PsrDelegateCommand<TagControlItemsChangedEventArgs>(DataTagsChanged));

        private PsrDelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;

        /// <summary>
        /// The tab is marked as edited first, even when there is no entity to attach tags to.
        /// </summary>
        private void DataTagsChanged(TagControlItemsChangedEventArgs e)
        {
            IsApplicationChanged = true;

            if (Model.Application?.Application == null)
            {
                return;
            }

            if (Model.Application.Application.DataTags == null)
            {
                Model.Application.Application.DataTags = new List<JalrotorDataTag>();
            }

            var app = Model.Application.Application;

            // The tag list is rebuilt from all items in the control, not merged. Items that are
            // not JalrotorTag are dropped, and each remaining tag points back to this entity.
            var list = e.AllTagItems.OfType<JalrotorTag>().Select(tagItem =>
                new JalrotorDataTag
                {
                    TagId = tagItem.Id,
                    Tag = tagItem,
                    DataId = app.Id,
                    Data = app
                }).ToList();

            app.DataTags = list;

            // Tags on a saved application in read-only mode are stored at once. In edit mode they
            // wait for the next Save.
            if (app.Id != Guid.Empty && IsReadonly)
            {
                try
                {
                    Model.SaveApplication();
                }
                catch (Exception exception)
                {
                    ExceptionNotificationHelper.ShowMessage(exception, true);
                }
            }
        }

        #endregion

        #region EditView Commands


        public PsrDelegateCommand EditViewLoadedCommand => _editViewLoadedCommand ?? (_editViewLoadedCommand = new PsrDelegateCommand(EditViewLoaded));

        private PsrDelegateCommand _editViewLoadedCommand;

        private void EditViewLoaded()
        {
        }

        /// <summary>
        /// Enabled only in edit mode for SSO applications.
        /// </summary>
        public PsrDelegateCommand EditStartupArgumentsCommand => _editStartupArgumentsCommand ?? (_editStartupArgumentsCommand =
            new PsrDelegateCommand(EditStartupArguments, () => Model?.IsReadonly != true && Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationSso));

        private PsrDelegateCommand _editStartupArgumentsCommand;

        /// <summary>
        /// Enabled only in edit mode for web applications whose URL is flagged as a regex.
        /// </summary>
        public PsrDelegateCommand OpenRegexCheckerCommand => _openRegexCheckerCommand ?? (_openRegexCheckerCommand =
                                                                 new PsrDelegateCommand(OpenRegexChecker,
                                                                     () => Model?.IsReadonly != true &&
                                                                           Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationWeb &&
                                                                           Model?.WebSettings?.IsUrlRegex == true));

        private PsrDelegateCommand _openRegexCheckerCommand;

        /// <summary>
        /// Both SAML load commands share the same condition: edit mode, SAML type and existing SAML
        /// settings.
        /// </summary>
        public PsrDelegateCommand LoadSamlCertificateFromFileCommand => _loadSamlCertificateFromFileCommand ?? (_loadSamlCertificateFromFileCommand =
                                                                 new PsrDelegateCommand(LoadSamlCertificateFromFile,
                                                                     () => Model?.IsReadonly != true && Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationSaml &&
                                                                           Model?.SamlSettings != null));

        private PsrDelegateCommand _loadSamlCertificateFromFileCommand;

        public PsrDelegateCommand LoadSamlXmlConfigurationFromFileCommand => _loadSamlXmlConfigurationFromFileCommand ?? (_loadSamlXmlConfigurationFromFileCommand =
            new PsrDelegateCommand(LoadSamlConfigurationFromFile,
                 () => Model?.IsReadonly != true && Model?.Application?.ApplicationType == JalrotorApplicationType.MtoApplicationSaml &&
                       Model?.SamlSettings != null));

        private PsrDelegateCommand _loadSamlXmlConfigurationFromFileCommand;

        private void LoadSamlCertificateFromFile()
        {
            // Repeats the command's condition, so a direct call in the wrong state does nothing.
            if (IsReadonly || Model.SamlSettings == null)
            {
                return;
            }

            var path = FileDialogs.OpenSelectFileDialog("", ".pem", ApplicationEditViewResource.SamlCertificateFileFilter, null,
                ApplicationEditViewResource.SelectSamlConfigurationFile);

            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
            {
                return;
            }

            try
            {
                // FileShare.ReadWrite lets the file be read while another process holds it open
                // for writing.
                using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using var streamReader = new StreamReader(stream);
                var content = streamReader.ReadToEnd();
                try
                {
                    // Empty content is turned into an exception, so it receives the same
                    // invalid-certificate message as a parse failure.
                    if (string.IsNullOrEmpty(content))
                    {
                        throw new Exception();
                    }
                    // The certificate is only parsed to check the content, then disposed. The
                    // model keeps the PEM text, and the path is shown only after a successful
                    // parse.
                    using (new X509Certificate2(Encoding.UTF8.GetBytes(content)))
                    {
                        SamlCertificateFilePath = path;
                        Model.SamlSettings.CertificatePem = content;
                    }
                }
                catch (Exception e)
                {
                    // Wraps any parse error in the resource message, keeping the original as the
                    // inner exception. The outer catch then shows it.
                    throw new Exception(ApplicationEditViewResource.SamlCertificateInvalidCouldNotBeLoaded, e);
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        private void LoadSamlConfigurationFromFile()
        {
            if (IsReadonly || Model.SamlSettings == null)
            {
                return;
            }

            var path = FileDialogs.OpenSelectFileDialog("", ".xml", ApplicationEditViewResource.SamlConfigFileFilter, null,
                ApplicationEditViewResource.SelectSamlConfigurationFile);

            // Whitespace-only paths are rejected here, while the certificate loader checks only
            // for null or empty.
            if (string.IsNullOrWhiteSpace(path) || !System.IO.File.Exists(path))
            {
                return;
            }

            // A null XmlResolver keeps the loader from fetching external resources referenced by
            // the file.
            var xmlDocument = new XmlDocument { XmlResolver = null };
            try
            {
                try
                {
                    xmlDocument.Load(path);
                }
                catch
                {
                    // The original load error is dropped, and the user sees only the resource
                    // message.
                    throw new Exception(ApplicationEditViewResource.SamlConfigInvalidCouldNotBeLoaded);
                }

                var nsMgr = new XmlNamespaceManager(xmlDocument.NameTable);
                nsMgr.AddNamespace("md", @"urn:oasis:names:tc:SAML:2.0:metadata");

                // The file must be service-provider metadata. An IDPSSODescriptor is rejected, and
                // an SPSSODescriptor, an entityID and an AssertionConsumerService Location are
                // required. Only the first matching service element is checked.
                if (xmlDocument.DocumentElement?.SelectSingleNode(@"/md:EntityDescriptor/md:IDPSSODescriptor", nsMgr) != null)
                {
                    throw new Exception(ApplicationEditViewResource.SamlConfigInvalidIdpSsoDescriptorWrong);
                }

                if (xmlDocument.DocumentElement?.SelectSingleNode(@"/md:EntityDescriptor/md:SPSSODescriptor", nsMgr) == null)
                {
                    throw new Exception(ApplicationEditViewResource.SamlConfigInvalidMissingSpSsoDescriptor);
                }

                if (xmlDocument.DocumentElement?.SelectSingleNode(@"/md:EntityDescriptor", nsMgr)?.Attributes?.GetNamedItem("entityID")?.Value == null)
                {
                    throw new Exception(ApplicationEditViewResource.SamlConfigInvalidMissingEntityId);
                }

                if (xmlDocument.DocumentElement?.SelectSingleNode(@"/md:EntityDescriptor/md:SPSSODescriptor/md:AssertionConsumerService", nsMgr)?.Attributes?.GetNamedItem("Location")?.Value == null)
                {
                    throw new Exception(ApplicationEditViewResource.SamlConfigInvalidMissingAcsUrl);
                }

                // The file is read again as raw text, so the model stores it exactly as written
                // rather than a re-serialized XmlDocument.
                using var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                using var streamReader = new StreamReader(stream);
                Model.SamlSettings.ConfigContent = streamReader.ReadToEnd();
                SamlXmlConfigurationFilePath = path;
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }
        #endregion

        #region IDocumentBase

        public bool Prepare()
        {
            return true;
        }

        public async void Initialize()
        {
            // Shows the no-access view when there is no entity, or when an existing application
            // has an empty id, but still goes on with the steps below.
            if (Model.Application?.Application == null || (!Model.IsNewApplication && Model.Application.Application.Id == Guid.Empty))
            {
                _documentOperations.ShowNoAccessView(this, true);
            }

            CheckPrivateAllowed();

            // The && short-circuits, so the session-recording right is queried only when the
            // module is licensed.
            IsSessionRecordingVisible = LicenseWpfHelper.ModuleSessionRecording && await Model.LoadAsync(() => Model.HasSessionRecordingRight());
        }

        public void ActiveChanged(bool isActive)
        {
            // The ribbon bar items are shared, so each activation sets the Edit and Save glyphs
            // for this tab's application type.
            var (editImageSource, checkImageSource) = Model.Application.ApplicationType switch
            {
                JalrotorApplicationType.MtoApplicationSso => ("ImageSsoEdit", "ImageSsoCheck"),
                JalrotorApplicationType.MtoApplicationSsh => ("ImageSshEdit", "ImageSshCheck"),
                JalrotorApplicationType.MtoApplicationWeb => ("ImageCloudEdit", "ImageCloudCheck"),
                JalrotorApplicationType.MtoApplicationSaml => ("ImageSamlEdit", "ImageSamlCheck"),
                _ => ("ImageRemoteDesktopEdit", "ImageRemoteDesktopCheck")
            };

            _documentOperations.RibbonService?.UpdateBarItem(nameof(Edit),
                new UpdateBarItem { Glyph = editImageSource, LargeGlyph = editImageSource });

            _documentOperations.RibbonService?.UpdateBarItem(nameof(Save),
                new UpdateBarItem { Glyph = checkImageSource, LargeGlyph = checkImageSource });

            // The application helper is refreshed only for an active tab that has finished
            // initializing.
            if (isActive && _isInitialized)
            {
                _documentOperations?.ApplicationHelper.UpdateApplicationFromActiveViewModelAsync(0);
            }
        }

        public void Refresh()
        {
            // A new application has nothing stored to reload, so Refresh does nothing for it.
            if (Model.IsNewApplication)
            {
                return;
            }

            InitializeViewModel();
        }

        /// <summary>
        /// Id des Documents
        /// </summary>
        public string DocumentId => _applicationId == Guid.Empty ? null : GetType() + Convert.ToString(_applicationId);

        /// <summary>
        /// Bild für das Tab Item
        /// </summary>
        public ImageSource TabImage
        {
            get
            {
                // Null when the model or its application is missing, which can happen after a
                // constructor caught an exception.
                if (Model?.Application == null)
                {
                    return null;
                }

                return Model.Application.ApplicationType switch
                {
                    JalrotorApplicationType.MtoApplicationSso => ImageResourceHelper.GetImageSource("ImageSsoMulti"),
                    JalrotorApplicationType.MtoApplicationRdp => ImageResourceHelper.GetImageSource("ImageRemoteDesktop"),
                    JalrotorApplicationType.MtoApplicationSsh => ImageResourceHelper.GetImageSource("ImageSshMulti"),
                    JalrotorApplicationType.MtoApplicationWeb => ImageResourceHelper.GetImageSource("ImageCloud"),
                    JalrotorApplicationType.MtoApplicationSaml => ImageResourceHelper.GetImageSource("ImageSamlMulti"),
                    _ => null
                };
            }
        }

        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                RaisePropertyChanged(() => Scale);
            }
        }

        /// <summary>
        /// Resolved through GetService on every access rather than cached.
        /// </summary>
        public ITagControlService TagControlService => GetService<ITagControlService>();

        public override void Dispose()
        {
            _connectedApplication?.Dispose();
            TagControlService?.Dispose();
            // The handlers are removed before the model is disposed, so no late model event
            // reaches this view model.
            Model.PropertyChanged -= OnModelPropertyChanged;
            Model.ApplicationSettingChanged -= OnApplicationSettingChanged;
            Model.Dispose();
            DataHeaderViewModel.Dispose();
            _dataFooterViewModel?.Dispose();
        }

        #endregion
    }
}
