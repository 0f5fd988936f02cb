/*
 * Backs the import page of the backstage. Commands created on first use open a password import
 * wizard, an older password import flow, and dynamic wizards for organisational units, formulars
 * and applications. All five commands, and the guards in their methods, depend on
 * _userRightOptionImport. Initialize loads that value asynchronously and sets it to false when
 * loading fails. Each dynamic wizard initializes its import model and builds an import view model
 * over that same model. It then passes DynamicImportWizardViewModel a callback that closes the
 * wizard and, on success, closes the backstage and imports.
 */
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using BridaTix;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Wizard;
using PsrWpfClient.Wpf.Commands;
using System;
using System.Collections.Generic;
using System.Windows;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    ///  Viewmodel for importing formular data
    /// </summary>
    public class ImportViewModel : PsrViewModelBase, IBackstageViewModel
    {
        #region fields

        /// <summary>
        /// Optional. Every use is null-conditional, so without it the backstage stays open and no
        /// module refresh happens.
        /// </summary>
        readonly IMainWindowActions _mainWindowActions;

        #endregion

        #region commands

        private PsrDelegateCommand _openImportWizardCommand;
        private PsrDelegateCommand _openOldImportWizardCommand;
        private PsrDelegateCommand _openOrganisationUnitImportWizardCommand;
        private PsrDelegateCommand _openFormularImportWizardCommand;
        private PsrDelegateCommand _openApplicationImportWizardCommand;
        /// <summary>
        /// Cached import right. It is false until Initialize has loaded it and false again after a
        /// failed load.
        /// </summary>
        private bool _userRightOptionImport;

        #endregion
        #region constructor

        public ImportViewModel(IMainWindowActions mainWindowActions)
        {
            _mainWindowActions = mainWindowActions;
        }
        #endregion
        #region private methods

        /// <summary>
        /// Closes the backstage before the wizard opens. The other import flows close it only after
        /// a successful or uncancelled wizard. The callback ignores its argument and only closes
        /// the wizard.
        /// </summary>
        private void OpenPasswordImportWizard()
        {
            if (!_userRightOptionImport)
            {
                return;
            }

            _mainWindowActions?.CloseBackStage();

            try
            {
                using (var dialog = new WpfUiWindowWizardService())
                {
                    using (var viewModel = new ImportWizardViewModel(cancel =>
                    {
                        dialog.Close();
                    }))
                    {
                        // Both password flows use a fixed wizard size of 810 by 620. The dynamic
                        // wizards borrow ExportWizardViewModel.DialogOptions instead.
                        dialog.ShowWizard(ImportViewResource.PasswordImportWizard, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(810, 620));
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// The backstage is closed and the current module refreshed only when the callback reports
        /// no cancel. A cancelled wizard leaves both as they were.
        /// </summary>
        private void OpenOldPasswordImportWizard()
        {
            if (!_userRightOptionImport)
            {
                return;
            }

            try
            {
                using (var dialog = new WpfUiWindowWizardService())
                {
                    using (var viewModel = new ImportWizardViewModel(cancel =>
                    {
                        // Close comes before the cancel check, so the wizard closes on both paths.
                        dialog.Close();

                        if (cancel)
                        {
                            return;
                        }

                        _mainWindowActions?.CloseBackStage();
                        _mainWindowActions?.RefreshCurrentModule();
                    }))
                    {
                        dialog.ShowWizard(ImportViewResource.PasswordImportWizard, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(810, 620));
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// myModel.Initialize runs inside the try and before any view model is built over the
        /// model. If it throws, the catch below shows the error and no wizard is opened.
        /// </summary>
        private void OpenOrganisationUnitImportWizard()
        {
            if (!_userRightOptionImport)
            {
                return;
            }

            try
            {
                using (var dialogService = new WpfUiWindowWizardService())
                {
                    var myModel = new OrganisationUnitImportModel();
                    myModel.Initialize();

                    // importViewModel and the wizard share myModel. Import runs only from the
                    // success callback, after the wizard and the backstage have been closed.
                    var importViewModel = new OrganisationUnitImportViewModel(myModel);

                    using (var viewModel = new DynamicImportWizardViewModel(myModel, success =>
                    {
                        dialogService.Close();

                        if (success)
                        {
                            _mainWindowActions?.CloseBackStage();
                            // import
                            importViewModel.Import();
                        }
                    }))
                    {
                        dialogService.ShowWizard(ImportViewResource.OrganisationalStructureImportWizard, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Same flow as the organisational unit import, using the formular import model and the
        /// formular import view model.
        /// </summary>
        private void OpenFormularImportWizard()
        {
            if (!_userRightOptionImport)
            {
                return;
            }

            try
            {
                using (var dialogService = new WpfUiWindowWizardService())
                {
                    var myModel = new FormularImportWizardModel();
                    myModel.Initialize();

                    var importViewModel = new FormularImportWizardViewModel(myModel);

                    using (var viewModel = new DynamicImportWizardViewModel(myModel, success =>
                    {
                        dialogService.Close();

                        if (success)
                        {
                            _mainWindowActions?.CloseBackStage();
                            // import
                            importViewModel.Import();
                        }
                    }))
                    {
                        dialogService.ShowWizard(ImportViewResource.FormularImportWizard, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Same flow for applications, using the application import model and the application
        /// import view model.
        /// </summary>
        private void OpenApplicationImportWizard()
        {
            if (!_userRightOptionImport)
            {
                return;
            }

            try
            {
                using (var dialogService = new WpfUiWindowWizardService())
                {
                    var myModel = new ApplicationImportWizardModel();
                    myModel.Initialize();

                    var importViewModel = new ApplicationImportWizardViewModel(myModel);

                    using (var viewModel = new DynamicImportWizardViewModel(myModel, success =>
                    {
                        dialogService.Close();

                        if (success)
                        {
                            _mainWindowActions?.CloseBackStage();
                            // import
                            importViewModel.Import();
                        }
                    }))
                    {
                        dialogService.ShowWizard(ImportViewResource.ApplicationImportWizard, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Raises CanExecuteChanged for the password, organisational unit, formular and application
        /// commands, creating any of them that does not exist yet.
        /// </summary>
        private void UpdateCommandsCanExecute()
        {
            OpenPasswordImportWizardCommand.RaiseCanExecuteChanged();
            OpenOrganisationUnitImportWizardCommand.RaiseCanExecuteChanged();
            OpenFormularImportWizardCommand.RaiseCanExecuteChanged();
            OpenApplicationImportWizardCommand.RaiseCanExecuteChanged();
        }

        #endregion

        /// <summary>
        /// Only a change of the import right triggers a reload. Command states are then refreshed
        /// by the finally block of Initialize once loading ends.
        /// </summary>
        internal override void OnOptionsChanged(List<string> changedOptions)
        {
            base.OnOptionsChanged(changedOptions);

            if (changedOptions.Contains("UserRightOptionImport"))
            {
                Initialize();
            }
        }
        /// <summary>
        /// Because this is async void, callers can resume before the right is loaded and cannot
        /// observe failures. Exceptions are therefore caught and shown here.
        /// </summary>
        public async void Initialize()
        {
            // Wird asynchron gemaht, so dass man wegnavigieren kann, falls das Laden zu lange dauert
            try
            {
                _userRightOptionImport = await AsyncHelper.LoadFuncAsync(() =>
                {
                    return OptionWpfHelper.GetBoolOption("UserRightOptionImport");
                });
            }
            catch (Exception ex)
            {
                // A failed load disables the import commands rather than keeping an older value.
                _userRightOptionImport = false;
                ExceptionNotificationHelper.ShowMessage(ex);
            }
            finally
            {
                // Runs after both outcomes, so bound controls re-query canExecute against the
                // value just stored.
                UpdateCommandsCanExecute();
            }
        }

        /// <summary>
        /// Reloads the import right. The call can return before loading completes.
        /// </summary>
        public void Refresh()
        {
            Initialize();
        }

        #region Dispose

        /// <summary>
        /// Nothing to release. Unlike the export page, this class subscribes no event handler.
        /// </summary>
        public override void Dispose()
        {
        }

        #endregion Dispose

        /// <summary>
        /// The password import command is cached in _openImportWizardCommand. Each command is
        /// created on first access and enabled only by the cached import right.
        /// </summary>
        public PsrDelegateCommand OpenPasswordImportWizardCommand => _openImportWizardCommand ?? (_openImportWizardCommand = new PsrDelegateCommand(OpenPasswordImportWizard, () => _userRightOptionImport, false));

        public PsrDelegateCommand OpenOldPasswordImportWizardCommand => _openOldImportWizardCommand ?? (_openOldImportWizardCommand = new PsrDelegateCommand(OpenOldPasswordImportWizard, () => _userRightOptionImport, false));

        public PsrDelegateCommand OpenOrganisationUnitImportWizardCommand => _openOrganisationUnitImportWizardCommand ?? (_openOrganisationUnitImportWizardCommand = new PsrDelegateCommand(OpenOrganisationUnitImportWizard, () => _userRightOptionImport, false));

        public PsrDelegateCommand OpenFormularImportWizardCommand => _openFormularImportWizardCommand ?? (_openFormularImportWizardCommand = new PsrDelegateCommand(OpenFormularImportWizard, () => _userRightOptionImport, false));

        public PsrDelegateCommand OpenApplicationImportWizardCommand => _openApplicationImportWizardCommand ?? (_openApplicationImportWizardCommand = new PsrDelegateCommand(OpenApplicationImportWizard, () => _userRightOptionImport, false));
    }
}
