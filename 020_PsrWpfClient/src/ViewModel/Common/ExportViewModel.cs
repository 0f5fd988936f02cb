/*
 * Backs the export page of the backstage. Six commands, each created on first use, open a dialog
 * or wizard for an offline viewer export, a developer export, or an export of passwords,
 * organisational units, formulars or applications. Five of the commands depend on
 * _userRightOptionExport, which Initialize loads asynchronously. The offline viewer command reads
 * its own option again on every check. Each of the four wizard methods builds a wizard model, an
 * export view model over that same model, and an ExportWizardViewModel. Its callback closes the
 * wizard and, on success, runs the export.
 */
using DevExpress.Xpf.Core;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.Wizard;
using PsrWpfClient.Wpf.Commands;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace PsrWpfClient.ViewModel.Common
{
    /// <summary>
    /// Viewmodel to export formular data
    /// </summary>
    public class ExportViewModel : PsrViewModelBase, IBackstageViewModel
    {
        #region fields

        /// <summary>
        /// Optional. Its only use is null-conditional, so a null value only means the backstage is
        /// not closed after an offline viewer export.
        /// </summary>
        readonly IMainWindowActions _mainWindowViewModel;

        #endregion

        #region commands

        private PsrDelegateCommand _openOfflineViewerExportCommand;
        private PsrDelegateCommand _openDevExportCommand;
        private PsrDelegateCommand _openPasswordExportWizardCommand;
        private PsrDelegateCommand _openOuExportWizardCommand;
        private PsrDelegateCommand _openFormularExportWizardCommand;
        private PsrDelegateCommand _openApplicationExportWizardCommand;
        /// <summary>
        /// Cached export right. It is false until Initialize has loaded it and false again after a
        /// failed load. The canExecute of five commands and the guards of their Open methods read
        /// it.
        /// </summary>
        private bool _userRightOptionExport;

        #endregion

        #region properties

        /// <summary>
        /// Gibt <c>true</c> zurück, wenn das csg OfflineViewer exportieren nicht deaktiviert ist, sonst <c>false</c>
        /// </summary>
        public bool CanExportHtmlOfflineViewer => OptionWpfHelper.GetBoolOption("UserRightOptionOfflineViewerExport");

        /// <summary>
        /// Gets a value indicating whether this instance is debug mode.
        /// </summary>
        /// <value><c>true</c> if this instance is debug mode; otherwise, <c>false</c>.</value>
        public bool IsDebugMode => CurrentSession.Debug;

        #endregion

        #region constructor

        public ExportViewModel(IMainWindowActions mainWindowViewModel)
        {
            // speichern des Fensterfaktory
            _mainWindowViewModel = mainWindowViewModel;

            // The handler added here is removed only in Dispose, so an instance that is never
            // disposed keeps receiving export errors.
            OfflineViewerModel.ExportError += OfflineViewerModel_ExportError;
        }

        /// <summary>
        /// Dispatcher.Invoke runs the message on the application's dispatcher thread, whichever
        /// thread raised the event. The raising thread waits until that call returns.
        /// </summary>
        private void OfflineViewerModel_ExportError(object sender, ExceptionEventArgs e)
        {
            // aufruf invoke Application.Current.Dispatcher.Invoke 
            Application.Current.Dispatcher.Invoke(() =>
            {
                ExceptionNotificationHelper.ShowMessage(e.CaughtException);
            });
        }

        #endregion

        #region private methods

        /// <summary>
        /// Repeats the command's canExecute test, so a direct call cannot open the dialog while the
        /// export right is unloaded or denied. The dialog has a fixed size of 800 by 600.
        /// </summary>
        private void OpenDevExport()
        {
            if (!_userRightOptionExport)
            {
                return;
            }

            var devExportDialogService = new WpfUiWindowDialogService();
            var exportDevViewModel = new DevExportViewModel();
            devExportDialogService.ShowDialog("Dev Export", exportDevViewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(800, 600));
        }

        private void OpenOfflineViewerExport()
        {
            // prüfen ob ausführbar
            if (!OpenOfflineViewerExportCommand.CanExecute(null))
            {
                return;
            }

            try
            {
                // started
                var started = false;
                // started is captured by the wizard callback and read after both using blocks have
                // ended. It becomes true as soon as the user confirms, before StartExport is
                // called.
                using (var dialog = new WpfUiWindowWizardService())
                {
                    using (var viewModel = new OfflineViewerWizardViewModel((bCancel, offlineView) =>
                    {
                        // bCancel is false when the user finished the wizard. The callback passed
                        // to StartExport writes each message it receives to the offline-mode debug
                        // trace.
                        if (!bCancel)
                        {
                            try
                            {
                                started = true;
                                // start export
                                offlineView.StartExport((msg) =>
                                {
                                    // write to log file

                                    DebugHelper.AddDebugEntry(msg, PsrTraceCategories.ClientOfflineMode);
                                });

                                // wizard-model disposen
                                offlineView.Dispose();

                                // The wizard is closed only after StartExport has returned and the
                                // model has been disposed. If either throws, the catch below shows
                                // the error and this Close is skipped.
                                dialog.Close();

                            }
                            catch (Exception ex)
                            {
                                ExceptionNotificationHelper.ShowMessage(ex);
                            }
                        }
                        else
                        {
                            dialog.Close();
                        }
                    }))
                    {
                        // The wizard view model is disposed when ShowWizard returns, and the
                        // wizard service after it.
                        dialog.ShowWizard(OfflineViewerWizardViewResource.WindowTitle, viewModel, OptionWpfHelper.ApplicationUiScale, new DialogOptions(650, 550));
                    }
                }

                // Reached only after the user confirmed the wizard: the user is told the export
                // was started and the backstage is closed.
                if (started)
                {
                    JalrotorMessageBoxHelper.ShowDialog(ExportViewResource.OfflineViewerExportStarted, ExportViewResource.OfflineViewerExportTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk, OptionWpfHelper.ApplicationUiScale);
                    _mainWindowViewModel?.CloseBackStage();
                }
            }
            catch (Exception ex)
            {
                // Handles failures from creating or showing the wizard and from the confirmation
                // message. Failures inside the wizard callback are shown by that callback's own
                // catch.
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// The wizard edits passwordsExportModel, and PasswordExportViewModel is built over that
        /// same model instance. The export is therefore started from the view model the wizard has
        /// been working on.
        /// </summary>
        private void OpenPasswordExportWizard()
        {
            if (!_userRightOptionExport)
            {
                return;
            }

            try
            {
                using (var wizardService = new WpfUiWindowWizardService())
                {
                    var passwordsExportModel = new PasswordExportWizardModel();

                    var exportViewModel = new PasswordExportViewModel(passwordsExportModel);

                    using (var viewModel = new ExportWizardViewModel(passwordsExportModel, success =>
                    {
                        // The wizard is closed before the export starts. On success the export
                        // runs with a new, default-constructed ContainerListFilter.
                        wizardService.Close();

                        if (success)
                        {
                            exportViewModel.ExportByFilter(new ContainerListFilter());
                        }
                    }))
                    {
                        wizardService.ShowWizard(ExportViewResource.PasswordExportWizardAll, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Same flow as the password export, for organisational units, except that the export uses
        /// a default ListFilter.
        /// </summary>
        private void OpenOuExportWizard()
        {
            if (!_userRightOptionExport)
            {
                return;
            }

            try
            {
                using (var wizardService = new WpfUiWindowWizardService())
                {
                    var externalChangeExportModel = new OrganisationUnitExportWizardModel();

                    var exportViewModel = new OrganisationUnitExportViewModel(externalChangeExportModel);

                    using (var viewModel = new ExportWizardViewModel(externalChangeExportModel, success =>
                    {
                        wizardService.Close();

                        if (success)
                        {
                            exportViewModel.ExportByFilter(new ListFilter());
                        }
                    }))
                    {
                        wizardService.ShowWizard(ExportViewResource.OrganisationalStructureExportWizardAll, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Same flow for formulars, which export with a default ContainerListFilter like the
        /// passwords do.
        /// </summary>
        private void OpenFormularExportWizard()
        {
            if (!_userRightOptionExport)
            {
                return;
            }

            try
            {
                using (var wizardService = new WpfUiWindowWizardService())
                {
                    var externalChangeExportModel = new FormularExportWizardModel();

                    var exportViewModel = new FormularExportViewModel(externalChangeExportModel);

                    using (var viewModel = new ExportWizardViewModel(externalChangeExportModel, success =>
                    {
                        wizardService.Close();

                        if (success)
                        {
                            exportViewModel.ExportByFilter(new ContainerListFilter());
                        }
                    }))
                    {
                        wizardService.ShowWizard(ExportViewResource.FormularExportWizardAll, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        /// <summary>
        /// Same flow for applications, which export with a default ListFilter like the
        /// organisational units do.
        /// </summary>
        private void OpenApplicationExportWizard()
        {
            if (!_userRightOptionExport)
            {
                return;
            }

            try
            {
                using (var wizardService = new WpfUiWindowWizardService())
                {
                    var applicationsExportModel = new ApplicationsExportWizardModel();

                    var exportViewModel = new ApplicationExportViewModel(applicationsExportModel);

                    using (var viewModel = new ExportWizardViewModel(applicationsExportModel, success =>
                    {
                        wizardService.Close();

                        if (success)
                        {
                            // viewModel at creation can be null, so use direct call
                            exportViewModel.ExportByFilter(new ListFilter());
                        }
                    }))
                    {
                        wizardService.ShowWizard(ExportViewResource.ApplicationExportWizardAll, viewModel, OptionWpfHelper.ApplicationUiScale, ExportWizardViewModel.DialogOptions);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex);
            }
        }

        #endregion

        /// <summary>
        /// Because this is async void, the call may return to Refresh or OnOptionsChanged before
        /// the right is loaded, and callers cannot catch its failures. Every exception is therefore
        /// handled here.
        /// </summary>
        public async void Initialize()
        {
            // Wird asynchron gemaht, so dass man wegnavigieren kann, falls das Laden zu lange dauert
            try
            {
                _userRightOptionExport = await AsyncHelper.LoadFuncAsync(() =>
                {
                    return OptionWpfHelper.GetBoolOption("UserRightOptionExport");
                });
            }
            catch (Exception ex)
            {
                // A failed load disables the five export commands instead of keeping an earlier
                // value.
                _userRightOptionExport = false;
                ExceptionNotificationHelper.ShowMessage(ex);
            }
            finally
            {
                // Runs after both success and failure, so bound controls re-query canExecute
                // against the value just stored.
                UpdateCommandsCanExecute();
            }
        }

        public void Refresh()
        {
            Initialize();
        }

        /// <summary>
        /// When UpdateCommandsCanExecute runs at the end of this method, Initialize may still be
        /// loading, so that call can see the old export right. Initialize's finally raises the
        /// change again once loading ends. For the offline viewer option, the command refresh
        /// already sees the new value, because CanExportHtmlOfflineViewer reads it live.
        /// </summary>
        internal override void OnOptionsChanged(List<string> changedOptions)
        {
            base.OnOptionsChanged(changedOptions);

            if (changedOptions.Contains("UserRightOptionExport"))
            {
                Initialize();
            }

            if (changedOptions.Contains("UserRightOptionOfflineViewerExport"))
            {
                RaisePropertyChanged(() => CanExportHtmlOfflineViewer);
            }

            UpdateCommandsCanExecute();
        }

        /// <summary>
        /// Reading the command properties here also creates any command that does not exist yet.
        /// </summary>
        private void UpdateCommandsCanExecute()
        {
            OpenOfflineViewerExportCommand.RaiseCanExecuteChanged();
            OpenDevExportCommand.RaiseCanExecuteChanged();
            OpenPasswordExportWizardCommand.RaiseCanExecuteChanged();
            OpenOuExportWizardCommand.RaiseCanExecuteChanged();
            OpenFormularExportWizardCommand.RaiseCanExecuteChanged();
            OpenApplicationExportWizardCommand.RaiseCanExecuteChanged();
        }
        #region Dispose

        /// <summary>
        /// Removes the ExportError handler that the constructor subscribed.
        /// </summary>
        public override void Dispose()
        {
            OfflineViewerModel.ExportError -= OfflineViewerModel_ExportError;
        }

        #endregion Dispose

        /// <summary>
        /// Each command is created on first access and cached in its field. The offline viewer
        /// command checks the live option; the other five check the cached _userRightOptionExport.
        /// </summary>
        public PsrDelegateCommand OpenOfflineViewerExportCommand => _openOfflineViewerExportCommand ?? (_openOfflineViewerExportCommand = new PsrDelegateCommand(OpenOfflineViewerExport, () => CanExportHtmlOfflineViewer, false));

        public PsrDelegateCommand OpenDevExportCommand => _openDevExportCommand ?? (_openDevExportCommand = new PsrDelegateCommand(OpenDevExport, () => _userRightOptionExport, false));

        public PsrDelegateCommand OpenPasswordExportWizardCommand => _openPasswordExportWizardCommand ?? (_openPasswordExportWizardCommand = new PsrDelegateCommand(OpenPasswordExportWizard, () => _userRightOptionExport, false));

        public PsrDelegateCommand OpenOuExportWizardCommand => _openOuExportWizardCommand ?? (_openOuExportWizardCommand = new PsrDelegateCommand(OpenOuExportWizard, () => _userRightOptionExport, false));

        public PsrDelegateCommand OpenFormularExportWizardCommand => _openFormularExportWizardCommand ?? (_openFormularExportWizardCommand = new PsrDelegateCommand(OpenFormularExportWizard, () => _userRightOptionExport, false));

        public PsrDelegateCommand OpenApplicationExportWizardCommand => _openApplicationExportWizardCommand ?? (_openApplicationExportWizardCommand = new PsrDelegateCommand(OpenApplicationExportWizard, () => _userRightOptionExport, false));
    }
}
