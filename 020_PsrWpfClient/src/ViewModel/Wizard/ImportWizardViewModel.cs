/*
 * Drives a four-page import wizard and its first page, where the user picks an import type, an
 * encoding and a file. The wizard creates one ImportHandler and gives it to every page. Through it
 * the pages share the chosen type, the current settings view model and the changed flags. The
 * first page writes each choice into the handler and the settings view model, then re-checks
 * whether it is complete. On finish, the wizard reads CSV lines when needed, collects the column
 * assignments, starts the asynchronous import through the settings model, saves failed lines to an
 * error file and refreshes the main window's modules.
 */
using PsrClientLayer;
using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Import;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace PsrWpfClient.ViewModel.Wizard
{
    /// <summary>
    /// Builds the wizard's pages around one shared ImportHandler and, when the wizard ends, starts
    /// the import from what the pages collected.
    /// </summary>
    public class ImportWizardViewModel : WizardViewModel
    {
        /// <summary>
        /// Outer callback: receives true when the wizard is cancelled and false once the import has
        /// been handed off.
        /// </summary>
        readonly Action<bool> _finishedAction;
        private ImportHandler _importHandler;

        public ImportWizardViewModel(Action<bool> finishedAction)
        {
            _finishedAction = finishedAction;
            // The handler must exist before the pages, because each page's content view model
            // takes it in its constructor.
            ImportHandler = new ImportHandler();
            var selectTypeHelper = new WizardPageHelper
            {
                Title = ImportWizardViewResource.SelectTypePageTitle,
                Desc = ImportWizardViewResource.SelectTypePageDesc,
                Content = new SelectImportTypeViewModel(ImportHandler),
                RequiredToFinish = true
            };
            // The RequiredPages numbers match positions in the list added below: 0 select type, 1
            // settings, 2 assignment. Reordering that list changes which page each one waits for.
            var settingsHelper = new WizardPageHelper
            {
                Title = ImportWizardViewResource.SettingsPageTitle,
                Desc = ImportWizardViewResource.SettingsPageDesc,
                Content = new ImportSettingsViewModel(ImportHandler),
                RequiredPagesOk = new[]
                {
                    new RequiredPages(0)
                },
                RequiredToFinish = true
            };
            var assignmentHelper = new WizardPageHelper
            {
                Title = ImportWizardViewResource.AssignmentPageTitle,
                Desc = ImportWizardViewResource.AssignmentPageDesc,
                Content = new WizardFieldAssignmentViewModel(ImportHandler),
                RequiredPagesOk = new[]
                {
                    new RequiredPages(1)
                },
                RequiredToFinish = true
            };

            // The finish page is the only one without RequiredToFinish, so it gates nothing
            // itself.
            var finishHelper = new WizardPageHelper
            {
                Title = ImportWizardViewResource.FinishPageTitle,
                Desc = ImportWizardViewResource.FinishPageDesc,
                Content = new WizardFinishViewModel(ImportHandler),
                RequiredPagesOk = new[]
                {
                    new RequiredPages(2)
                },
            };

            AllPagesList.AddRange(new List<WizardPageHelper> { selectTypeHelper, settingsHelper, assignmentHelper, finishHelper });
            // The private FinishedAction below is what the base wizard calls back with the cancel
            // flag.
            Initialize(FinishedAction, false);
        }

        /// <summary>
        /// Cancel forwards true at once. Otherwise the early returns end the method without calling
        /// the outer callback. Only a run that reaches the end reports false, whether or not the
        /// import could start.
        /// </summary>
        private void FinishedAction(bool cancel)
        {
            if (cancel)
            {
                _finishedAction?.Invoke(true);
                return;
            }

            if (ImportHandler == null)
                return;
            // A pending data or encoding change leaves the first page marked unfinished, so its
            // state is re-evaluated before the import begins.
            if (ImportHandler.IsImportDataChanged || ImportHandler.IsEncodingTypeChanged)
                (AllPagesList?.FirstOrDefault(e =>
                    e.Content.GetType() == typeof(SelectImportTypeViewModel))?.Content as SelectImportTypeViewModel)?.CheckIfPageIsFinished();

            if ((AllPagesList?.FirstOrDefault(w => w.Content is WizardFinishViewModel)?.Content as WizardFinishViewModel) is null)
                return;

            // The view is moved to the last page so the user sees the finish page while the import
            // runs.
            CurrentPage = AllPagesList.LastOrDefault();

            ImportCsv importCsv = null;
            // Starts empty. It stays empty for KeePass imports and when reading the file throws,
            // so the error file then receives no source lines.
            var dataLines = new List<string>();
            

            if (ImportHandler.ImportType == BaseImportModel.SupportedImportTypes.Csv || ImportHandler.ImportType == BaseImportModel.SupportedImportTypes.KeepassCsv)
            {
                // The CSV path needs the concrete CSV model for its ImportCsv reader. Without it
                // the method leaves without starting the import.
                if (!(ImportHandler?.CurrentConfigViewModel?.Model is ImportCsvModel csvModel))
                    return;

                importCsv = csvModel.ImportCsv;
                try
                {
                    dataLines = importCsv?.ReadAllLines(ImportHandler?.CurrentConfigViewModel?.ImportFile);
                }
                catch (Exception e)
                {
                    // The read error is shown to the user and the import still goes ahead.
                    e.ShowMessage(true);
                }

            }
            
            // A null result means the model could not start the import; only then is the
            // cannot-start dialog shown. Either way the wizard is reported as finished and not
            // cancelled.
            // The action and item type of each column come from the field assignment page; a repeated column name keeps its first.
            var fields = (AllPagesList.FirstOrDefault(w => w.Content is WizardFieldAssignmentViewModel)?.Content as WizardFieldAssignmentViewModel)?.AssignmentItems
                .Select(a => new CsvField { FieldName = a.AssignedFrom, NewFormAction = a.AssignmentActionType, NewFormFieldItemType = a.ContainerItemType }).ToList();
            if (ImportHandler?.CurrentConfigViewModel?.Model?.StartImportAsync(ImportHandler.ImportType, fields,
                    () =>
                    {
                        // Runs from the import once it is done with the lines. With no failed line
                        // indexes, no error file is written.
                        if (ImportHandler?.CurrentConfigViewModel?.Model?.FailedImportLineIndexes.Count == 0)
                            return;
                        // The original file, its raw lines and the failed indexes are handed over.
                        // A null or empty returned path means no file to announce.
                        var csvErrorDataPath = importCsv.SaveImportErrorsToCsvData(
                            ImportHandler?.CurrentConfigViewModel?.ImportFile, dataLines,
                            ImportHandler?.CurrentConfigViewModel?.Model?.FailedImportLineIndexes);
                        // The dialog is raised on the UI thread because this callback can run from
                        // the import's background work.
                        Application.Current?.Dispatcher.Invoke(() =>
                        {
                            if (!String.IsNullOrEmpty(csvErrorDataPath))
                            JalrotorMessageBoxHelper.ShowDialog(string.Format(ImportWizardViewResource.CsvImportErrorDataCreated, csvErrorDataPath),
                                ImportWizardViewResource.CsvImportErrorDataCreatedTitle, MessageBoxButton.OK,
                                MessageBoxImage.Asterisk, OptionWpfHelper.ApplicationUiScale);

                        });
                    })?.ContinueWith(
                t =>
                {
                    // ContinueWith runs once the import task completes in any state, so the
                    // modules are refreshed after failures too.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        ((Application.Current?.MainWindow?.DataContext) as IMainWindowActions)?.RefreshAllModules();
                    });
                }
            )==null)
            
                JalrotorMessageBoxHelper.ShowDialog(ImportWizardViewResource.CsvImportCannotBeStarted,
                    ImportWizardViewResource.CsvImportCannotBeStartedTitle, MessageBoxButton.OK,
                    MessageBoxImage.Asterisk, OptionWpfHelper.ApplicationUiScale);
            _finishedAction?.Invoke(false);
        }

        public ImportHandler ImportHandler
        {
            get => _importHandler;
            set => SetProperty(ref _importHandler, value, () => _importHandler);
        }
    }

    /// <summary>
    /// First wizard page: selects the import type, the encoding and the import file, and creates
    /// the matching settings view model inside the shared handler.
    /// </summary>
    public class SelectImportTypeViewModel : DevExpress.Mvvm.ViewModelBase, IBaseWizardPage, IDisposable
    {
        private ImportHandler _importHandler;
        private PsrWpfClient.Wpf.Commands.PsrDelegateCommand _searchFileCommand;
        private ObservableCollection<string> _encodingTypes;
        private string _selectedEncodingTypeString;
        private Encoding _selectedEncodingType;

        public SelectImportTypeViewModel(ImportHandler importHandler)
        {
            ImportHandler = importHandler;
            Initialize();
            SetEncodingTypes();
        }

        public string ImportFile
        {
            get => CurrentConfigViewModel?.ImportFile;

            set
            {
                // Both flags are raised while the file is assigned. Any page check triggered by
                // the settings view model during the assignment therefore reports unfinished. Only
                // the check at the end, after the data flag is cleared, can report the page as
                // done. HasSettingsChanged stays set.
                _importHandler.IsImportDataChanged = true;
                _importHandler.HasSettingsChanged = true;
                if (CurrentConfigViewModel != null)
                {
                    CurrentConfigViewModel.ImportFile = value;
                }
                RaisePropertyChanged(() => ImportFile);
                _importHandler.IsImportDataChanged = false;
                CheckIfPageIsFinished();
            }
        }

        public ImportHandler ImportHandler
        {
            get => _importHandler;
            set
            {
                _importHandler = value;
                RaisePropertyChanged(() => ImportHandler);
            }
        }

        public OrganisationUnitChangedEventHandler Handler { get; set; }

        public BaseImportModel.SupportedImportTypes ImportType
        {
            // Without a handler the type reads as Unknown, which CheckIfPageIsFinished treats as
            // not finished.
            get => _importHandler?.ImportType ?? BaseImportModel.SupportedImportTypes.Unknown;
            set
            {
                _importHandler.ImportType = value;
                // Nothing in this setter clears the data flag. Here only the ImportFile setter
                // clears it, so after a type change the page stays unfinished until a file is set
                // again.
                _importHandler.IsImportDataChanged = true;
                _importHandler.HasSettingsChanged = true;
                RaisePropertyChanged(() => ImportType);
                // Rebuilds the encoding list for the new type and resets the selection to the
                // default encoding.
                SetEncodingTypes();
                CheckIfPageIsFinished();
            }
        }

        /// <summary>
        /// Unknown is left out so the user cannot pick it.
        /// </summary>
        public IEnumerable<BaseImportModel.SupportedImportTypes> AllSupportedImportTypes =>
            Enum.GetValues(typeof(BaseImportModel.SupportedImportTypes))
                .Cast<BaseImportModel.SupportedImportTypes>().Where(t => t != BaseImportModel.SupportedImportTypes.Unknown);
        public PsrWpfClient.Wpf.Commands.PsrDelegateCommand SearchFileCommand => _searchFileCommand ?? (_searchFileCommand = new PsrWpfClient.Wpf.Commands.PsrDelegateCommand(SearchFile, false));

        /// <summary>
        /// KeePass files get no all-files filter. An unknown type opens the dialog with an empty
        /// extension and filter.
        /// </summary>
        private void SearchFile()
        {
            var extension = "";
            var filter = "";
            switch (ImportHandler.ImportType)
            {
                case BaseImportModel.SupportedImportTypes.KeepassCsv:
                case BaseImportModel.SupportedImportTypes.Csv:
                    extension = ImportWizardViewResource.DefaultExtensionCsv;
                    filter = ImportWizardViewResource.FilterCsv;
                    filter += "|" + ImportWizardViewResource.FilterAllFiles;
                    break;

                case BaseImportModel.SupportedImportTypes.KeePass:
                    extension = ImportWizardViewResource.DefaultExtensionKeePass;
                    filter = ImportWizardViewResource.FilterKeePass;
                    break;
            }

            var filename = FileDialogs.OpenSelectFileDialog("", extension, filter);
            if (string.IsNullOrWhiteSpace(filename))
            {
                return;
            }

            // A new settings view model is created for every selected file, replacing the previous
            // one, before the file is assigned to it; the page's subscriptions move to the new one.
            UnSubscribeViewModelEvents();
            CreateSettingsViewModelBasedOnType();
            // A path that no longer exists leaves the new settings view model without a file. The
            // page then stays unfinished.
            if (File.Exists(filename))
            {
                ImportFile = filename;
            }
        }

        /// <summary>
        /// Creates the settings view model for the current type with the selected encoding and
        /// subscribes the page handler and the file-changed handler to it. An unsupported type is
        /// only logged, and the previous settings view model stays in place.
        /// </summary>
        private void CreateSettingsViewModelBasedOnType()
        {
            switch (ImportHandler.ImportType)
            {
                case BaseImportModel.SupportedImportTypes.KeepassCsv:
                case BaseImportModel.SupportedImportTypes.Csv:
                    CurrentConfigViewModel = new ImportCsvViewModel(ImportHandler.ImportType == BaseImportModel.SupportedImportTypes.KeepassCsv ? ImportStructureFormat.ImportStructureCsvKeePass : ImportStructureFormat.ImportStructureCsvV7, SelectedEncodingType);
                    ((ImportCsvViewModel)CurrentConfigViewModel).OrganisationUnitChanged += Handler;
                    ((ImportCsvViewModel)CurrentConfigViewModel).ImportFileChanged += ((ImportCsvViewModel)CurrentConfigViewModel).OnImportFileChanged;
                    break;

                case BaseImportModel.SupportedImportTypes.KeePass:

                    var keepass = new ImportKeepassViewModel(ImportStructureFormat.ImportStructureCsvKeePass, SelectedEncodingType);
                    // The KeePass view model is initialised before it becomes the current one.
                    keepass.Initialize();
                    CurrentConfigViewModel = keepass;
                    ((ImportKeepassViewModel)CurrentConfigViewModel).OrganisationUnitChanged += Handler;
                    keepass.ImportFileChanged += keepass.OnImportFileChanged;
                    break;

                default:
                    PsrTrace.ReportMessage(CurrentSession.DatabaseName,
                        "Unknown ImportType " + ImportHandler.ImportType.ToString(),
                        EscalationLevels.ErrorMessage,
                        PsrTraceCategories.WpfAndUi);
                    break;
            }
        }


        public void Initialize()
        {
            // Going through the ImportType setter marks the handler as changed, fills the encoding
            // list and runs the first page check.
            ImportType = BaseImportModel.SupportedImportTypes.Csv;
        }

        public ObservableCollection<string> EncodingTypes
        {
            get => _encodingTypes;
            set
            {
                _encodingTypes = value;
                RaisePropertyChanged(() => EncodingTypes);
            }
        }

        public string SelectedEncodingTypeString
        {
            get => _selectedEncodingTypeString;
            set
            {
                _selectedEncodingTypeString = value;
                RaisePropertyChanged(() => SelectedEncodingTypeString);
                // Maps the display name back to an Encoding by comparing it with each known
                // EncodingName in turn. When two encodings share a name, the earlier branch wins.
                // A name that matches none leaves SelectedEncodingType unchanged.
                if (SelectedEncodingTypeString == Encoding.UTF8.EncodingName)
                {
                    SelectedEncodingType = Encoding.UTF8;
                }
                else if (SelectedEncodingTypeString == Encoding.ASCII.EncodingName)
                {
                    SelectedEncodingType = Encoding.ASCII;
                }
                else if (SelectedEncodingTypeString == Encoding.UTF7.EncodingName)
                {
                    SelectedEncodingType = Encoding.UTF7;
                }
                else if (SelectedEncodingTypeString == Encoding.Default.EncodingName)
                {
                    SelectedEncodingType = Encoding.Default;
                }
                else if (SelectedEncodingTypeString == Encoding.BigEndianUnicode.EncodingName)
                {
                    SelectedEncodingType = Encoding.BigEndianUnicode;
                }
                else if (SelectedEncodingTypeString == Encoding.UTF32.EncodingName)
                {
                    SelectedEncodingType = Encoding.UTF32;
                }
                else if (SelectedEncodingTypeString == Encoding.Unicode.EncodingName)
                {
                    SelectedEncodingType = Encoding.Unicode;
                }
            }
        }

        public Encoding SelectedEncodingType
        {
            get => _selectedEncodingType;
            set
            {
                // Same guard as in ImportFile: the encoding flag is set while the settings view
                // model reloads with the new encoding, then cleared before the final check.
                _importHandler.IsEncodingTypeChanged = true;
                _importHandler.HasSettingsChanged = true;
                SetProperty(ref _selectedEncodingType, value, () => SelectedEncodingType);
                var ikvm = CurrentConfigViewModel as ImportKeepassViewModel;
                var icvm = CurrentConfigViewModel as ImportCsvViewModel;
                
                // A KeePass settings view model takes precedence. Otherwise the CSV one, if any,
                // receives the encoding.
                if (ikvm != null)
                {
                    ikvm.SetEncodingTypeAndUpdate(SelectedEncodingType);
                }
                else
                {
                    icvm?.SetEncodingTypeAndUpdate(SelectedEncodingType);
                }
                
                RaisePropertyChanged(() => SelectedEncodingType);
                _importHandler.IsEncodingTypeChanged = false;
                CheckIfPageIsFinished();
            }
        }

        public ImportSettingsBaseViewModel CurrentConfigViewModel
        {
            // Stored on the handler rather than on this page, so the other pages and the wizard's
            // finish step see the same instance.
            get => ImportHandler?.CurrentConfigViewModel;
            set
            {
                if (ImportHandler == null)
                    return;
                ImportHandler.CurrentConfigViewModel = value;
                RaisePropertyChanged(() => CurrentConfigViewModel);
            }
        }

        public Action<IBaseWizardPage, bool> FinishedAction { get; set; }

        public void PageEnter(bool fromPreviousPage)
        {
            // The page check is wrapped in a handler kept in Handler. The later unsubscribe and
            // CreateSettingsViewModelBasedOnType then use the same delegate.
            void NotifyPropertyChanged(object s) => CheckIfPageIsFinished();
            Handler = NotifyPropertyChanged;
            // Re-attaches the handlers that PageLeave removed from the settings view model the
            // user may return to.
            var ikvm = CurrentConfigViewModel as ImportKeepassViewModel;
            if (ikvm != null)
            {
                ikvm.OrganisationUnitChanged += Handler;
                ikvm.ImportFileChanged += ikvm.OnImportFileChanged;
            }
            var icvm = CurrentConfigViewModel as ImportCsvViewModel;
            if (icvm == null) 
                return;
            icvm.OrganisationUnitChanged += Handler;
            icvm.ImportFileChanged += icvm.OnImportFileChanged;
        }




        /// <summary>
        /// Every type gets UTF-8, ASCII, UTF-7 and the default encoding. Only plain Csv adds
        /// UTF-32, big-endian Unicode and Unicode, so KeepassCsv and KeePass get four entries. The
        /// selection always falls back to the default encoding's name.
        /// </summary>
        public void SetEncodingTypes()
        {
            EncodingTypes = new ObservableCollection<string>
            {
                Encoding.UTF8.EncodingName,
                Encoding.ASCII.EncodingName,
                Encoding.UTF7.EncodingName,
                Encoding.Default.EncodingName
            };
            if (ImportType == BaseImportModel.SupportedImportTypes.Csv)
            {
                EncodingTypes.Add(Encoding.UTF32.EncodingName);
                EncodingTypes.Add(Encoding.BigEndianUnicode.EncodingName);
                EncodingTypes.Add(Encoding.Unicode.EncodingName);
            }

            SelectedEncodingTypeString = Encoding.Default.EncodingName;
        }

        public void PageLeave(bool goToPreviousPage)
        {
            UnSubscribeViewModelEvents();
        }

        /// <summary>
        /// Checks the KeePass settings view model first. If the current one is not the CSV type, it
        /// returns after that.
        /// </summary>
        private void UnSubscribeViewModelEvents()
        {
            var ikvm = CurrentConfigViewModel as ImportKeepassViewModel;
            if (ikvm != null)
            {
                ikvm.OrganisationUnitChanged -= Handler;
                ikvm.ImportFileChanged -= ikvm.OnImportFileChanged;
            }
            var icvm = CurrentConfigViewModel as ImportCsvViewModel;
            if (icvm == null) 
                return;
            icvm.OrganisationUnitChanged -= Handler;
            icvm.ImportFileChanged -= icvm.OnImportFileChanged;
        }


        /// <summary>
        /// The page counts as done only when the type is known and the file is set and exists on
        /// disk. Neither change flag may be pending, and a CSV model must have no error whose
        /// DataName is "OpenImportData". Example: Csv, an existing file, both flags cleared and no
        /// such error reports true; a pending encoding change alone reports false.
        /// </summary>
        public void CheckIfPageIsFinished()
        {
            var importError = false;
            var impCsvVm = this.ImportHandler.CurrentConfigViewModel as ImportCsvViewModel;
            if (impCsvVm != null)
            {
                importError = impCsvVm.ImportCsvModel.Errors.Count(e => e.DataName == "OpenImportData") != 0;
            }
            FinishedAction?.Invoke(this,
            ImportType != BaseImportModel.SupportedImportTypes.Unknown
                   && !string.IsNullOrEmpty(ImportFile)
                   && File.Exists(ImportFile)
                   && !_importHandler.IsImportDataChanged
                   && !_importHandler.IsEncodingTypeChanged
                   && !importError
            );
        }

        /// <summary>
        /// Drops the page callback so no later check reaches the wizard. It removes the
        /// file-changed handlers from the current settings view model and disposes the search
        /// command, which SearchFileCommand would create anew if read again.
        /// </summary>
        public void Dispose()
        {
            Handler = null;
            FinishedAction = null;
            UnSubscribeViewModelEvents();
            _searchFileCommand?.Dispose();
            _searchFileCommand = null;
        }
    }
}
