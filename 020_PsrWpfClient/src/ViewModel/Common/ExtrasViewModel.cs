/*
 * Backs the extras backstage tab with commands that open management tabs, modal dialogs and a
 * preview window. User rights are read as boolean options into private flags, first by Initialize
 * and later only for the keys named in OnOptionsChanged. Each gated command's CanExecute delegate
 * reads its flag, so every reload is followed by RaiseCanExecuteChanged. Tab-opening commands
 * fetch the active document operations when clicked and hand a new list view model to the injected
 * _openTab callback. Dialog commands show a modal WpfUiWindowDialogService and dispose it and its
 * view model once the dialog returns. Commands are created lazily on first property access.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using JalrotorClipboardLib;
using AlleRo;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Dialogs;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.View.Debug;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.PasswordGenerator;
using PsrWpfClient.ViewModel.Policy;
using PsrWpfClient.ViewModel.Report;
using PsrWpfClient.ViewModel.SealTemplates;
using PsrWpfClient.ViewModel.SimpleMode;
using PsrWpfClient.ViewModel.SystemTasks;
using PsrWpfClient.ViewModel.Tag;
using PsrWpfClient.Wpf.Commands;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    ///     ViewModel for Extra-Tab
    /// </summary>
    public class ExtrasViewModel : PsrViewModelBase, IBackstageViewModel
    {
        /// <summary>
        /// Receives a tab title and the view model to host; every call uses ?., so a null callback
        /// makes the tab-opening commands do nothing.
        /// </summary>
        private readonly Action<string, PsrViewModelBase> _openTab;
        /// <summary>
        /// Evaluated on each open rather than at construction, so the operations of whichever
        /// document is active at click time are used.
        /// </summary>
        private readonly Func<IDocumentOperations> _getActiveDocumentOperations;
        /// <summary>
        /// These flags start false, so gated commands stay disabled until Initialize has loaded the
        /// rights.
        /// </summary>
        private bool _userRightOptionManageSealTemplates;
        private bool _userRightOptionManageTags;
        private bool _userRightOptionManageSystemTasks;
        private bool _userRightManagePolicies;
        private bool _userRightManageDataImages;
        private readonly IMainWindowActions _mainWindowActions;

        public ExtrasViewModel(Action<string, PsrViewModelBase> openTab, 
            Func<IDocumentOperations> getActiveDocumentOperations, IMainWindowActions mainWindowActions)
        {
            _openTab = openTab;
            _mainWindowActions = mainWindowActions;
            _getActiveDocumentOperations = getActiveDocumentOperations;
        }

        /// <summary>
        /// async void: callers cannot await it and it returns at the first await, and the options
        /// are then read one after another through AsyncHelper.LoadFuncAsync.
        /// </summary>
        public async void Initialize()
        {
            try
            {
                _userRightOptionManageSealTemplates = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionManageSealTemplates"));
                _userRightOptionManageTags = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionManageTags"));
                _userRightManagePolicies = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionCanManagePasswordPolicies"));
                // The combined system-task right is true when any of the five options is true;
                // LoadSystemTaskUserRight then computes the same value again and catches and shows
                // its own exceptions, so its failures never reach the catch below.
                _userRightOptionManageSystemTasks = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskActiveDirectorySync") || OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskDiscoverService") || OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskOfflineView") || OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskReport") || OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskDesasterHtmlView"));
                _userRightManageDataImages = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionCanManagePasswordImages"));
                await LoadSystemTaskUserRight();
            }
            catch (Exception e)
            {
                // On any load failure every right is reset to false, so all gated commands end up
                // disabled rather than keeping rights from a partial load.
                _userRightOptionManageSealTemplates = false;
                _userRightOptionManageTags = false;
                _userRightManagePolicies = false;
                _userRightOptionManageSystemTasks = false;
                _userRightManageDataImages = false;
                e.ShowMessage();
            }
            finally
            {
                // Runs after success or failure; reading the command properties here also creates
                // any command not yet built.
                UpdateCommandsCanExecute();
            }
        }

        public void Refresh()
        {
            // Initialize returns at its first await, so these notifications are raised before the
            // rights finish loading; the license and debug getters do not depend on those rights.
            Initialize();
            RaisePropertyChanged(() => LicenseModuleAuditingAndReports);
            RaisePropertyChanged(() => LicenseModuleTaskSystem);
            RaisePropertyChanged(() => LicenseModuleSeal);
            RaisePropertyChanged(() => IsDebug);
        }

        internal override async void OnOptionsChanged(List<string> changedOptions)
        {
            // Each right below is reloaded only when its own key is in changedOptions, and only
            // that right's command is re-evaluated.
            base.OnOptionsChanged(changedOptions);
            try
            {
                if (changedOptions.Contains("UserRightOptionCanManagePasswordPolicies"))
                {
                    _userRightManagePolicies = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionCanManagePasswordPolicies"));
                    // ?. skips commands not yet created; a command built later gets the current
                    // flag through its CanExecute delegate anyway.
                    OpenPoliciesCommand?.RaiseCanExecuteChanged();
                }

                if (changedOptions.Contains("UserRightOptionManageTags"))
                {
                    _userRightOptionManageTags = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionManageTags"));
                    OpenTagManagementCommand?.RaiseCanExecuteChanged();
                }

                if (changedOptions.Contains("UserRightOptionManageSealTemplates"))
                {
                    _userRightOptionManageSealTemplates = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionManageSealTemplates"));
                    OpenSealTemplateConfigurationCommand?.RaiseCanExecuteChanged();
                }

                if (changedOptions.Contains("UserRightOptionCanManagePasswordImages"))
                {
                    _userRightManageDataImages = await AsyncHelper.LoadFuncAsync(() => OptionWpfHelper.GetBoolOption("UserRightOptionCanManagePasswordImages"));
                    OpenImageManagementCommand?.RaiseCanExecuteChanged();
                }
            }
            catch (Exception e)
            {
                // Failures here are only traced as a warning, not shown to the user, and an
                // exception stops the remaining reloads inside this try.
                PsrTrace.ReportMessage(null, "Exception on OptionsChanged", e, PsrTraceCategories.WpfAndUi, EscalationLevels.WarningMessage);
            }

            // The system-task block sits outside the try, so it still runs after an earlier reload
            // has failed; any of the five keys triggers a full recompute.
            if (changedOptions.Contains("UserRightOptionSystemTaskActiveDirectorySync")
            || changedOptions.Contains("UserRightOptionSystemTaskOfflineView")
            || changedOptions.Contains("UserRightOptionSystemTaskDiscoverService")
                || changedOptions.Contains("UserRightOptionSystemTaskReport")
                || changedOptions.Contains("UserRightOptionSystemTaskDesasterHtmlView"))
            {
                await LoadSystemTaskUserRight();
                OpenSystemTaskConfigurationCommand?.RaiseCanExecuteChanged();
            }
        }

        private async Task LoadSystemTaskUserRight()
        {
            try
            {
                // The lambda stops at the first true option; for example, if OfflineView is true,
                // DiscoverService, Report and DesasterHtmlView are never read.
                _userRightOptionManageSystemTasks = await AsyncHelper.LoadFuncAsync(() =>
                {
                    if (OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskActiveDirectorySync"))
                    {
                        return true;
                    }

                    if (OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskOfflineView"))
                    {
                        return true;
                    }

                    if (OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskDiscoverService"))
                    {
                        return true;
                    }

                    if (OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskReport"))
                    {
                        return true;
                    }

                    if (OptionWpfHelper.GetBoolOption("UserRightOptionSystemTaskDesasterHtmlView"))
                    {
                        return true;
                    }

                    return false;
                });
            }
            catch (Exception ex)
            {
                // On failure the flag keeps its previous value and the error is shown to the user.
                ex.ShowMessage();
            }
        }

        private void UpdateCommandsCanExecute()
        {
            // The report query command has no CanExecute delegate, so raising it only makes the UI
            // query it again.
            OpenSealTemplateConfigurationCommand.RaiseCanExecuteChanged();
            OpenTagManagementCommand.RaiseCanExecuteChanged();
            OpenSystemTaskConfigurationCommand.RaiseCanExecuteChanged();
            OpenReportQueryConfigurationCommand.RaiseCanExecuteChanged();
            OpenPoliciesCommand.RaiseCanExecuteChanged();
            OpenImageManagementCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The license getters have no backing field and read LicenseWpfHelper on each access, so
        /// bound UI updates only when Refresh raises PropertyChanged.
        /// </summary>
        public bool LicenseModuleAuditingAndReports
        {
            get { return LicenseWpfHelper.ModuleAuditingAndReports; }
        }

        public bool LicenseModuleTaskSystem
        {
            get { return LicenseWpfHelper.ModuleTaskSystem; }
        }

        public bool LicenseModuleSeal
        {
            get { return LicenseWpfHelper.ModuleSeal; }
        }

        public bool IsDebug => OptionWpfHelper.Debug;

        #region Command: Open PolicyView

        private void OpenPoliciesWindow()
        {
            // A new PoliciesListViewModel is built on each execution, so each click opens a fresh
            // tab instance.
            var documentOperations = _getActiveDocumentOperations();
            _openTab?.Invoke(PolicyViewResource.Title,
                new PoliciesListViewModel(documentOperations, _mainWindowActions));
        }

        private PsrDelegateCommand _openIconPreviewCommand;

        /// <summary>
        /// Built without a CanExecute delegate, so it is not tied to any right flag.
        /// </summary>
        public PsrDelegateCommand OpenIconPreviewCommand => _openIconPreviewCommand
            ?? (_openIconPreviewCommand = new PsrDelegateCommand(OpenIconPreview));

        #endregion

        #region Command: Open TagManagment

        private PsrDelegateCommand _openTagManagementCommand;

        /// <summary>
        /// CanExecute returns the current tag-management flag.
        /// </summary>
        public PsrDelegateCommand OpenTagManagementCommand => _openTagManagementCommand ?? (_openTagManagementCommand
                                                                   = new PsrDelegateCommand(OpenTagManagement, () => _userRightOptionManageTags));

        #endregion

        #region Command: Open PasswordGenerator

        /// <summary>
        /// Static because it uses no instance state; the using declarations dispose the dialog and
        /// view model when the method returns, which happens only after the modal ShowDialog has
        /// closed.
        /// </summary>
        private static void OpenPasswordGenerator()
        {
            using var dialog = new WpfUiWindowDialogService();
            // Declared before assignment so the callback can capture it; ?. inside the callback
            // covers a call made before the assignment completes.
            PasswordGeneratorViewModel passwordGeneratorViewModel = null;
            using var generatorViewModel = passwordGeneratorViewModel = new PasswordGeneratorViewModel(generatedPassword =>
            {
                // An empty result copies nothing, but the configuration is still saved and the
                // dialog is still closed.
                if (generatedPassword != "")
                {
                    // Read on each copy, so a change to this option applies without reopening the
                    // generator.
                    var bypassWindowsClipboardHistory = OptionWpfHelper.GetBoolOption("BypassWindowsClipboardHistory");
                    ClipboardHelper.CopyToClipboard(generatedPassword, bypassWindowsClipboardHistory);
                }

                passwordGeneratorViewModel?.SaveConfiguration();
                dialog.Close();
            }, PasswordGeneratorViewResource.Clipboard);
            // Initialize must run before GetTitle and ShowDialog so the view model is ready when
            // the dialog binds to it.
            passwordGeneratorViewModel.Initialize();
            dialog.ShowDialog(passwordGeneratorViewModel.GetTitle(), 
                passwordGeneratorViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(350, 480, 350, 480));
        }

        private PsrDelegateCommand _openPasswordGeneratorCommand;

        public PsrDelegateCommand OpenPasswordGeneratorCommand => _openPasswordGeneratorCommand
                                                                  ?? (_openPasswordGeneratorCommand =
                                                                      new PsrDelegateCommand(OpenPasswordGenerator));

        #endregion

        #region Command: Open Policies

        private PsrDelegateCommand _openPoliciesCommand;

        /// <summary>
        /// Enabled only while the password-policies right is loaded as true.
        /// </summary>
        public PsrDelegateCommand OpenPoliciesCommand => _openPoliciesCommand ?? (_openPoliciesCommand
                                                             = new PsrDelegateCommand(OpenPoliciesWindow, () => _userRightManagePolicies));

        #endregion

        #region Command: Open SystemTaskConfiguration

        private PsrDelegateCommand _openSystemTaskConfigurationCommand;

        /// <summary>
        /// Gated by the combined flag, which is true if any one of the five system-task rights is
        /// set.
        /// </summary>
        public PsrDelegateCommand OpenSystemTaskConfigurationCommand => _openSystemTaskConfigurationCommand ?? (_openSystemTaskConfigurationCommand
                                                                            = new PsrDelegateCommand(OpenSystemtaskConfiguration, () => _userRightOptionManageSystemTasks));

        #endregion

        #region Command: Open ReportQueryConfiguration

        private PsrDelegateCommand _openReportQueryConfigurationCommand;

        /// <summary>
        /// No CanExecute delegate: unlike the other tab commands, report query configuration is not
        /// gated by a right in this class.
        /// </summary>
        public PsrDelegateCommand OpenReportQueryConfigurationCommand => _openReportQueryConfigurationCommand
            ?? (_openReportQueryConfigurationCommand = new PsrDelegateCommand(OpenReportQueryConfig));

        #endregion

        #region Command: Open SealTemplateConfiguration

        private PsrDelegateCommand _openSealTemplateConfigurationCommand;

        /// <summary>
        /// Enabled only while the seal-template right is loaded as true.
        /// </summary>
        public PsrDelegateCommand OpenSealTemplateConfigurationCommand => _openSealTemplateConfigurationCommand ?? (_openSealTemplateConfigurationCommand
                                                                                = new PsrDelegateCommand(OpenSealTemplateConfiguration, () => _userRightOptionManageSealTemplates));

        #endregion

        #region Command: Open ImageManagement

        private PsrDelegateCommand _openImageManagementCommand;

        /// <summary>
        /// Enabled only while the image-management right is loaded as true.
        /// </summary>
        public PsrDelegateCommand OpenImageManagementCommand => _openImageManagementCommand ?? (_openImageManagementCommand
                                                                     = new PsrDelegateCommand(OpenImageManagement, () => _userRightManageDataImages));

        #endregion

        private void OpenIconPreview()
        {
            // Shown non-modally with the main window as owner, so it stays above it; the window is
            // not tracked or disposed here.
            Window view = new IconPreview { Owner = Application.Current.MainWindow };
            view.Show();
        }

        private void OpenTagManagement()
        {
            // Checked again because Execute can be invoked without going through CanExecute.
            if (_userRightOptionManageTags == false)
            {
                return;
            }

            using var dialog = new WpfUiWindowDialogService();
            // The callback ignores its bool argument and closes the dialog whenever it is called.
            using var tagListViewModel = new TagListViewModel(isDisabled =>
            {
                dialog.Close();
            }, false);
            dialog.ShowDialog(TagEditControlResource.AllTags,
                tagListViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(600, 550));
        }

        private void OpenSystemtaskConfiguration()
        {
            var documentOperations = _getActiveDocumentOperations();
            // A fresh ListFilter is passed, so the tab opens with a new filter rather than one
            // kept between openings.
            var systemTaskListViewModel = new SystemTaskListViewModel(new ListFilter(), documentOperations,
                _mainWindowActions);
            _openTab?.Invoke(SystemTaskEditViewResource.WindowTitle, systemTaskListViewModel);
        }

        private void OpenReportQueryConfig()
        {
            var documentOperations = _getActiveDocumentOperations();
            _openTab?.Invoke(ReportQueryConfigListViewResource.TabTitle, new ReportQueryConfigListViewModel(documentOperations,
                _mainWindowActions));
        }

        /// <summary>
        /// Empty because the fields hold no disposables; each dialog and its view model are
        /// disposed inside the method that opens them.
        /// </summary>
        public override void Dispose()
        {
        }

        private void OpenSealTemplateConfiguration()
        {
            if (_userRightOptionManageSealTemplates == false)
            {
                return;
            }

            // Unlike the other tab-opening methods, errors from getting the document operations or
            // building the view model are caught and shown to the user.
            try
            {
                var documentOperations = _getActiveDocumentOperations();

                _openTab?.Invoke(SealTemplateListViewResource.TabTitle,
                    new SealTemplatesListViewModel(null, documentOperations, _mainWindowActions));
            }
            catch (Exception exception)
            {
                exception.ShowMessage();
            }
        }

        private void OpenImageManagement()
        {
            if (_userRightManageDataImages == false)
            {
                return;
            }

            // The backstage is closed before the modal dialog opens; tag management and the
            // password generator leave it open.
            _mainWindowActions.CloseBackStage();
            using var dialog = new WpfUiWindowDialogService();
            using var dataImageManagementViewModel = new DataImageManagementViewModel(isDisabled =>
            {
                dialog.Close();
            });
            dialog.ShowDialog(DataImageManagementViewResource.Title, dataImageManagementViewModel, 
                OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 600));
        }
    }
}
