/*
 * Backs a document tab that lists logbook entries, with a preview pane and ribbon commands for the
 * selected entry. The constructor builds a LogbookListModel for the current session and filter and
 * forwards each of its PropertyChanged events, so the view can bind to model state through this
 * class. Initialize, which Refresh and a change of ShowAllLogbookEntries also reach, starts an
 * asynchronous load unless IgnoreLoad is set, then clears that flag. Grid events arrive through
 * SelectedItemChangedCommand and SelectionChangedCommand, and the first entry of the model's
 * selection drives the preview, the ribbon "OpenData" item and the open, quick-view, open-data and
 * copy actions. DisposeListViewModel disposes the model and the preview and detaches the
 * forwarding handler.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using JalrotorClipboardLib;
using AlleRo;
using WelroDex;
using JalrotorStringLib;
using PsrClientLayer.Base;
using PsrClientLayer.Models;
using AlleLio.Language;
using QuaveVia;
using QuaveVia.PsrService;
using BridaTix;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Dashboard;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;

namespace PsrWpfClient.ViewModel.Logbook
{
    /// <summary>
    /// Der LogbookListViewModel definiert die View der Logbuch-Liste.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, new string[] { "GroupNew", "GroupActions", "GroupOpen" })]
    public class LogbookListViewModel : PsrListViewModelBase, IDocumentBase
    {
        // Document host used to open tabs, report loading time and reach the ribbon; most uses are
        // null-conditional, but OpenLogbookEntry calls AddDocument on it directly.
        private readonly IDocumentOperations _documentOperations;
        // Optional constructor argument, so scale updates in SelectedItemChanged are skipped when
        // it is null.
        private readonly IMainWindowActions _mainWindowActions;
        // Opens the view for the object a logbook entry refers to, used only by OpenDataObject.
        private readonly ObjectDataBase _objectDataBase;

        // Backing field for the preview; OnOptionsChanged replaces the instance it holds.
        private LogbookEntryPreviewViewModel _logbookEntryPreviewViewModel;
        // Command fields stay null until their property getter first creates them, and that
        // instance is then reused.
        private PsrDelegateCommand _selectedItemChangedCommand;
        private PsrDelegateCommand _selectionChangedCommand;
        private PsrDelegateCommand _openLogbookEntryCommand;
        private PsrDelegateCommand _refreshCommand;
        private PsrDelegateCommand _openDataObjectCommand;
        private DelegateCommand _openQuickDisplayCommand;
        private PsrDelegateCommand _copyNameCommand;

        #region Konstruktor
        public LogbookListViewModel(ListFilter listFilter, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions = null)
        {
            // Runs before any field of this class is assigned.
            AddTabDocumentOptions(listFilter, documentOperations, mainWindowActions);
            _documentOperations = documentOperations;
            // The model is bound to the client session and starts with ShowAllLogbookEntries
            // false, so the restricted mode is the default until the user changes it.
            this.Model = new LogbookListModel(App.Client.SessionId)
            {
                Filter = listFilter,
                ShowAllLogbookEntries = false
            };
            // This subscription is removed again in DisposeListViewModel.
            this.Model.PropertyChanged += ModelPropertyChanged;
            _mainWindowActions = mainWindowActions;
            _objectDataBase = new ObjectDataBase(documentOperations);
            // Passes false for the flag; OpenQuickView builds its own dialog preview with true.
            LogbookEntryPreviewViewModel = new LogbookEntryPreviewViewModel(_documentOperations, false);
        }
        #endregion

        #region Properties
        public LogbookListModel Model { get; }

        /// <summary>
        /// Sollen alle Logbucheinträge angezeigt werden?
        /// </summary>
        public bool ShowAllLogbookEntries
        {
            get { return Model.ShowAllLogbookEntries; }
            set
            {
                // Skips the reload when a binding writes the current value back.
                if (ShowAllLogbookEntries == value)
                    return;

                Model.ShowAllLogbookEntries = value;
                RaisePropertyChanged(() => ShowAllLogbookEntries);
                // Refresh returns without reloading while Model.IsLoading is true, so a change
                // made during a load only updates the flag.
                Refresh();
            }
        }

        /// <summary>
        /// Wurden zu viele Logbucheinträge geladen?
        /// </summary>
        public bool TooManyLogbookEntries => Model.LogbookEntryModels.Count >= OptionWpfHelper.InitialLoadedRecordCount;

        /// <summary>
        /// Der Filter, der die Liste einschränkt.
        /// </summary>
        public ListFilter Filter
        {
            get { return Model.Filter; }
            set
            {
                // Setting the filter does not reload; FilterChanged in the module calls Initialize
                // right after.
                Model.Filter = value;
                RaisePropertyChanged(() => Filter);
            }
        }
        
        /// <summary>
        /// Das ViewModel der Vorschau des ausgewählten Eintrags.
        /// </summary>
        public LogbookEntryPreviewViewModel LogbookEntryPreviewViewModel
        {
            get => _logbookEntryPreviewViewModel;
            // SetProperty raises the notification only when a different instance is assigned.
            set => SetProperty(ref _logbookEntryPreviewViewModel, value, () => LogbookEntryPreviewViewModel);
        }

        /// <summary>
        /// Bild wird für den Titel-Tab verwendet.
        /// </summary>
        public ImageSource TabImage => null;

        /// <summary>
        /// Gibt es unter diesem Element Daten zur Anzeige? 
        /// </summary>
        public bool DataAvailable => true;

        /// <summary>
        /// Die Id des Dokuments.
        /// </summary>
        public string DocumentId => null;

        /// <summary>
        /// Gibt die Anzahl der erstgeladenen Logbucheinträge zurück.
        /// </summary>
        public string LoadDataCountString => JalrotorStringFunc.Format(LogbookListViewResource.FirstLogbookEntriesCount, OptionWpfHelper.InitialLoadedRecordCount);
        #endregion

        #region Interface
        // Called by the document host; it always returns true.
        public bool Prepare()
        {
            // Option names under which the base class keeps the grid width and reading-area
            // orientation for this list; they are set before the settings load is queued.
            base.GridWidthOptionName = "LogbookListGridWidth";
            base.OrientationOptionName = "LogbookUiOrientation";
            RunOnUiThread(LoadReadingAreaSettings);
            return true;
        }
        #endregion

        #region Methods

        private void UpdateCommandCanExecute()
        {
        }

        // Rebuilds the preview, zoom and ribbon item for the first selected entry whenever the
        // grid reports a new current item.
        private void SelectedItemChanged()
        {
            // The same preview instance is disposed and then given new data through ChangeData
            // below.
            LogbookEntryPreviewViewModel.Dispose();
            // Zoom goes back to 100 percent; the main window takes a percentage, so 1.0 is sent as
            // 100.
            Scale = 1.0;
            _mainWindowActions?.SetScaleValue(Scale * 100);

            var logbookEntryModel = Model.SelectedLogbookEntryModels.FirstOrDefault();
            if (logbookEntryModel is null)
            {
                LogbookEntryPreviewViewModel.ChangeData(null);
                return;
            }

            // OpenDataObjectEnabled returns true or null, never false, so this holds only for a
            // valid single entry.
            if (OpenDataObjectEnabled() == true)
            {
                UpdateOpenDataObject(logbookEntryModel as LogbookEntryModel);
            }

            // With the reading area disabled the preview is left empty, although the ribbon item
            // above has already been updated.
            if (SelectedUiOrientation == WelroDex.OptionListDefaults.ReadingAreaOrientation.UiOrientationDetailDisabled)
                return;
            
            // The as cast yields null for items that are not LogbookEntryModel, which clears the
            // preview.
            LogbookEntryPreviewViewModel.ChangeData(logbookEntryModel as LogbookEntryModel);
        }

        private void SelectionChanged()
        {
            // The model updates its selection first so the can-execute checks read the new
            // selection.
            Model.SelectionChanged();
            UpdateCommandCanExecute();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Re-raises the model's property name unchanged, so bindings to same-named properties
            // here such as Filter or ShowAllLogbookEntries refresh.
            RaisePropertyChanged(e.PropertyName);
        }

        private bool IsLogbookEntrySelected()
        {
            // Exactly one entry; an empty or multiple selection gives false.
            return Model.SelectedLogbookEntryModels.Count == 1;
        }

        // Valid means one selected LogbookEntryModel with a non-empty DataId whose object type is
        // neither unknown nor a group.
        private bool IsValidLogbookEntrySelected()
        {
            if (!IsLogbookEntrySelected())
                return false;

            if (!(Model.SelectedLogbookEntryModels.FirstOrDefault() is LogbookEntryModel logbookEntryModel))
                return false;

            if (logbookEntryModel.DataId == Guid.Empty)
                return false;

            if (logbookEntryModel.DataObjectType == JalrotorEntityObjectType.EntityObjectTypeUnknown)
                return false;

            if (logbookEntryModel.DataObjectType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                return false;

            return true;
        }
        #endregion

        #region PsrListViewBase

        protected override IList<JalrotorData> GetSelectedData()
        {
            // Returns a new empty list on every call.
            return new List<JalrotorData>();
        }

        protected override void AddDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            // Tag edits go to the model, which collects failures in errors.
            Model.AddDataTags(dataTags, editedDataObject, errors);
        }

        protected override void RemoveDataTags(IEnumerable<JalrotorDataTag> dataTags, JalrotorData editedDataObject, List<Exception> errors)
        {
            Model.RemoveDataTags(dataTags, editedDataObject, errors);
        }

        protected override void ReadingAreaSwitched(bool switchedOff = false)
        {
            var logbookEntryView = Model.SelectedLogbookEntryModels.FirstOrDefault() as LogbookEntryModel;
            // When the reading area is switched off the preview is cleared; otherwise it shows the
            // first selected entry.
            LogbookEntryPreviewViewModel?.ChangeData(switchedOff ? null : logbookEntryView);
        }

        public override string GetDefaultTabTitle()
        {
            return LogbookModuleResource.AllLogbookEntries;
        }

        // Reloads the list from the current filter; errors are shown in a notification and not
        // rethrown.
        public override void Initialize()
        {
            try
            {
                base.Initialize();
                // Clears the search text on each initialize, including every refresh.
                this.ListSearchText = null;
                // The module sets IgnoreLoad when it adds a tab without applying a filter, so that
                // first Initialize skips loading.
                if (!IgnoreLoad)
                {
                    LoadLogbookEntries();
                }

                // Cleared so the next Initialize or Refresh loads normally.
                IgnoreLoad = false;
                RaisePropertyChanged(() => LoadDataCountString);
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
            finally
            {
                UpdateCommandCanExecute();
            }
        }

        internal override void OnOptionsChanged(List<string> changedOptions)
        { 
            // When the footer option changes, a new preview instance is created and given the
            // current first selection.
            if (changedOptions.Contains("DisplayFooterArea"))
            {
                LogbookEntryPreviewViewModel = new LogbookEntryPreviewViewModel(_documentOperations, false);
                LogbookEntryPreviewViewModel.ChangeData(Model.SelectedLogbookEntryModels?.FirstOrDefault());
            }

            base.OnOptionsChanged(changedOptions);
        }

        #endregion
        // async void, so Initialize returns before loading finishes and exceptions are handled
        // here rather than by callers.
        private async void LoadLogbookEntries()
        {
            try
            {
                await Model.LoadAllLogbookEntries(() =>
                {
                    // After loading, the callback reports the model's loading time to the host and
                    // raises TooManyLogbookEntries.
                    _documentOperations?.AddLoadingTime(Model.LoadingTime);
                    RaisePropertyChanged(() => TooManyLogbookEntries);
                }
                );
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
            finally
            {
                // Runs on success and on failure, so Refresh is not blocked by a failed load.
                Model.IsLoading = false;
            }
        }

        // On activation, reapplies the ribbon "OpenData" item from this list's selection when a
        // valid entry is selected.
        public void ActiveChanged(bool isActive)
        {
            if (isActive)
            {
                if (OpenDataObjectEnabled() == true)
                {
                    var logbookEntry = Model.SelectedLogbookEntryModels.FirstOrDefault();
                    UpdateOpenDataObject(logbookEntry as LogbookEntryModel);
                }
            }
        }

        public override void Refresh()
        {
            // Ignored while a load runs, so overlapping reloads are not started.
            if (Model.IsLoading)
                return;
            try
            {
                base.Refresh();
                Initialize();
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        private void CopyName()
        {
            var logbookEntryModel = Model.SelectedLogbookEntryModels.FirstOrDefault();
            if (logbookEntryModel != null)
            {
                // The option defaults to false when unset.
                var bypassWindowsClipboardHistory = OptionWpfHelper.GetBoolOption("BypassWindowsClipboardHistory", false);
                ClipboardHelper.CopyToClipboard(logbookEntryModel.DataName, bypassWindowsClipboardHistory);
            }
        }

        // Sets the ribbon "OpenData" item text and both glyphs from the entry's type name and
        // image; a null entry leaves the item as it is.
        private void UpdateOpenDataObject(LogbookEntryModel logbookEntryModel)
        {
            if (logbookEntryModel == null)
                return;

            _documentOperations?.RibbonService?.UpdateBarItem("OpenData", new UpdateBarItem
                                                                          {
                                                                              DisplayText = logbookEntryModel.DataTypeName,
                                                                              LargeGlyph = logbookEntryModel.DataImageName,
                                                                              Glyph = logbookEntryModel.DataImageName
                                                                          });
        }

        [PsrRibbonItem("GroupNew", "Open", "ImageLogbookMulti", 0, true, UseCommandManager = true)]
        public void OpenLogbookEntry()
        {
            if (!IsLogbookEntrySelected())
                return;

            if (!(Model.SelectedLogbookEntryModels.FirstOrDefault() is LogbookEntryModel logbookEntry))
                return;

            var logbookEntryEditViewModel = new LogbookEntryEditViewModel(logbookEntry, _documentOperations, false);
            var displayName = logbookEntry.DataName;
            // A blank name gets a fallback for the tab title, while the raw DataName is still
            // passed as the second argument.
            if (string.IsNullOrWhiteSpace(displayName))
                displayName = LogbookListViewResource.NoPasswordName;
            
            _documentOperations.AddDocument(displayName, logbookEntry.DataName, logbookEntryEditViewModel, false, true, false, true);
        }

        [PsrRibbonItem("GroupActions", "QuickView", "ImageQuickViewMulti", 0, false, UseCommandManager = true)]
        public void OpenQuickView()
        {
            // While the one-shot timer runs, further calls are ignored, which gives a one-second
            // lockout after each call.
            if (QuickViewTimer.Enabled)
                return;
            QuickViewTimer.Interval = 1000;
            // The timer starts before the selection checks, so even a call with no valid selection
            // begins the lockout.
            QuickViewTimer.Start();
            QuickViewTimer.AutoReset = false;
            if (!IsLogbookEntrySelected())
                return;

            if (!(Model.SelectedLogbookEntryModels.FirstOrDefault() is LogbookEntryModel logbookEntry))
                return;
            // Uses its own preview instance with the true flag, disposed when ShowQuickViewDialog
            // returns.
            using (var logbookEntryPreviewViewModel = new LogbookEntryPreviewViewModel(_documentOperations, true))
            {
                logbookEntryPreviewViewModel.ChangeData(logbookEntry);

                ShowQuickViewDialog(logbookEntryPreviewViewModel, NotificationsListViewResource.QuickDisplayHeaderText);
            }
        }

        [PsrRibbonItem("GroupOpen", "OpenData", "ImageReleaseMulti", 0, true, UseCommandManager = true)]
        public void OpenDataObject()
        {
            if (!IsLogbookEntrySelected())
                return;

            if (!(Model.SelectedLogbookEntryModels.FirstOrDefault() is LogbookEntryModel logbookEntry))
                return;
            try
            {
                var id = logbookEntry.DataId;
                // For group entries the organisation unit id is used instead of DataId.
                if (logbookEntry.DataObjectType == JalrotorEntityObjectType.EntityObjectTypeGroup)
                {
                    id = logbookEntry.OrganisationUnitId;
                }

                _objectDataBase.ShowViewModelByObjectData(id, logbookEntry.DataObjectType, logbookEntry.DataName, null);
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }
        }

        /// <summary>
        /// Gibt zurück, ob das Öffnen eines Logbuch-Eintrags ausführbar ist.
        /// </summary>
        public bool? OpenLogbookEntryEnabled()
        {
            // The nullable result is turned into false by the command's can-execute lambda.
            return IsLogbookEntrySelected(); 
        }

        /// <summary>
        /// Gibt zurück, ob das Öffnen der QuickView ausführbar ist.
        /// </summary>
        public bool? OpenQuickViewEnabled()
        {
            return IsLogbookEntrySelected();
        }

        /// <summary>
        /// Gibt zurück, ob das Öffnen des referenzierten Objekts ausführbar ist.
        /// </summary>
        public bool? OpenDataObjectEnabled()
        {
            // Returns null rather than false when no valid entry is selected; callers compare with
            // true or coalesce to false.
            if (!IsValidLogbookEntrySelected())
                return null;

            return true;
        }
        #region Commands

        public PsrDelegateCommand SelectedItemChangedCommand
        {
            // Passes false as the second argument instead of a can-execute delegate.
            get { return _selectedItemChangedCommand ?? (_selectedItemChangedCommand = new PsrDelegateCommand(SelectedItemChanged, false)); }
        }
        
        public PsrDelegateCommand SelectionChangedCommand
        {
            get { return _selectionChangedCommand ?? (_selectionChangedCommand = new PsrDelegateCommand(SelectionChanged, false)); }
        }

        public PsrDelegateCommand OpenLogbookEntryCommand => _openLogbookEntryCommand
                                                             ?? (_openLogbookEntryCommand = new PsrDelegateCommand(OpenLogbookEntry,
                                                                                                                   () => OpenLogbookEntryEnabled() ?? false));

        public PsrDelegateCommand RefreshCommand
        {
            get { return _refreshCommand ?? (_refreshCommand = new PsrDelegateCommand(Refresh)); }
        }

        public PsrDelegateCommand OpenDataObjectCommand
        {
            get
            {
                return _openDataObjectCommand ?? (_openDataObjectCommand = new PsrDelegateCommand(OpenDataObject,
                                                                                                  () => OpenDataObjectEnabled() ?? false));
            }
        }

        // Uses the library DelegateCommand instead of PsrDelegateCommand.
        public DelegateCommand OpenQuickDisplayCommand => _openQuickDisplayCommand
                                                          ?? (_openQuickDisplayCommand = new DelegateCommand(OpenQuickView,
                                                                                                             () => OpenQuickViewEnabled() ?? false));

        public PsrDelegateCommand CopyNameCommand
        {
            get
            {
                return _copyNameCommand ?? (_copyNameCommand = new PsrDelegateCommand(CopyName,
                                                                                      () => Model.SelectedLogbookEntryModels.Count == 1,
                                                                                      useCommandManager: false));
            }
        }

        #endregion

        // Called on disposal to release the model, its forwarding handler and the preview.
        protected override void DisposeListViewModel()
        {
            if (Model != null)
            {
                Model.Dispose();
                Model.PropertyChanged -= ModelPropertyChanged;
            }

            LogbookEntryPreviewViewModel?.Dispose();
        }
    }
}
