/*
 * Edits a single report query configuration inside a document tab by wrapping a
 * ReportQueryConfigEditModel and exposing its ribbon actions (edit, save, discard, close, generate
 * report, rights), their enable checks, and commands for tags, filter and policy. The model is
 * built in a constructor with callbacks into this class (config changed, report type changed, open
 * report, write right lost), so control returns here whenever the model reloads or produces a
 * report. The dirty flag is not stored here but in IDocumentOperations, keyed by this instance,
 * and read or written through IsConfigChanged. After construction, Initialize must run to load the
 * model, wire its PropertyChanged event, build header and footer and rename the tab; Refresh
 * simply runs Initialize again for stored configs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix;
using BridaTix.Controls;
using BridaTix.Dialogs;
using BridaTix.Helpers;
using BridaTix.Ribbon;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Rights;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.Report
{
    /// <summary>
    /// Places this view model on the "PageStart" ribbon page with three groups; each PsrRibbonItem
    /// method below names one of these groups.
    /// </summary>
    [PsrRibbonPage( "PageStart", 0, new[] { "GroupEdit", "GroupActions", "GroupRights" } )]
    public class ReportQueryConfigEditViewModel : PsrViewModelBase, IDocumentBase
    {
        #region Properties and indexer

        // Set once in a constructor; nearly all state of the tab is read from and written to this
        // model.
        public ReportQueryConfigEditModel Model { get; }

        // Setting the type writes it to the model, notifies the view and then reloads the
        // available group types, whose errors are shown rather than thrown.
        public MtoReportTypes ReportType
        {
            get => Model.ReportType;
            set
            {
                Model.ReportType = value;
                RaisePropertyChanged( () => ReportType );
                UpdateReportGroupTypes();
            }
        }

        // Only SetFocus assigns this, to "Loaded", and the private setter raises no change
        // notification, so the view only sees a value present when it reads the property.
        public string FocusEventName { get; private set; }

        // Has no backing field: the getter returns false and the setter does nothing when no
        // document operations were passed in.
        private bool IsConfigChanged
        {
            get => _documentOperations != null && _documentOperations.DocumentIsEditing( this );
            set => _documentOperations?.SetDocumentEditingState( this, value );
        }
        
        public DataHeaderViewModel DataHeaderViewModel
        {
            get => _dataHeaderViewModel;
            private set => SetProperty( ref _dataHeaderViewModel, value, () => DataHeaderViewModel );
        }
        
        public DataFooterViewModel DataFooterViewModel
        {
            get => _dataFooterViewModel;
            private set => SetProperty( ref _dataFooterViewModel, value, () => DataFooterViewModel );
        }

        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            set => SetProperty( ref _isFooterVisible, value, () => IsFooterVisible );
        }
        
        // Asked of the model on every read; no change notification is raised for it.
        public bool UserCanAddTag => Model.UserCanAddTag();

        // Built lazily on first read and then cached, so later resource-language changes are not
        // picked up. Display names come from resources named like the enum member, looked up
        // against ReportQueryConfigSettings.
        public Dictionary<MtoReportTypes, string> AllReportTypes
        {
            get
            {
                if( _allReportTypes != null )
                {
                    return _allReportTypes;
                }
                _allReportTypes = new Dictionary<MtoReportTypes, string>();
                var enumType = typeof(ReportQueryConfigSettings);
                foreach( var t in Enum.GetValues( typeof(MtoReportTypes) ).Cast<MtoReportTypes>() )
                {
                    if( t.ToString() == "TableGrouped" )
                    {
                        //report is not supported in the editor anymore. Just report generation (-list) is still supported
                        continue;
                    }
                    _allReportTypes.Add( t, LanguageHelper.GetStringResourceByName( t.ToString(), enumType ) );
                }
                // The dictionary is rebuilt from the pairs sorted by display name, so its entries
                // are inserted in that order for the selection list.
                _allReportTypes = _allReportTypes.OrderBy( pair => pair.Value ).ToDictionary( pair => pair.Key, pair => pair.Value );

                return _allReportTypes;
            }
        }

        // Every result type except Count is offered.
        public IEnumerable<MtoReportResultTypes> AllReportResultTypes => Enum.GetValues( typeof(MtoReportResultTypes) ).Cast<MtoReportResultTypes>().Where( t => t != MtoReportResultTypes.Count );

        public IEnumerable<PsrResourceLanguages> AllReportLanguages => Enum.GetValues( typeof(PsrResourceLanguages) ).Cast<PsrResourceLanguages>();

        // Both commands need a loaded config, and the final false disables the DevExpress command
        // manager, so their enabled state only changes when UpdateCommandsCanExecute raises it.
        public DelegateCommand<TagControlItemsChangedEventArgs> DataTagsChangedCommand => _dataTagsChangedCommand ?? ( _dataTagsChangedCommand = new DelegateCommand<TagControlItemsChangedEventArgs>( DataTagsChanged, e => Model.Config != null, false ) );
        public DelegateCommand SetFilterCommand => _setFilterCommand ?? ( _setFilterCommand = new DelegateCommand( SetFilter, () => Model.Config != null, false ) );

        // Selecting a policy is only possible while the model shows policies; SelectPolicy checks
        // this again before acting.
        public PsrDelegateCommand SelectPolicyCommand => _selectPolicyCommand ?? ( _selectPolicyCommand = new PsrDelegateCommand( SelectPolicy, () => Model.IsPolicyVisible ) );

        // Removing additionally needs a selected policy.
        public PsrDelegateCommand RemovePolicyCommand => _removePolicyCommand ?? ( _removePolicyCommand = new PsrDelegateCommand( RemovePolicy, () => Model.IsPolicyVisible && Model.SelectedPolicy != null ) );

        #endregion
 
        #region Delegates and events

        // Handed to the model as its write-right-lost callback: forces a discard without asking
        // and ignores the close-after-discard option, so an existing config stays open showing its
        // stored state while a new one is closed.
        private void DataRightWriteLost()
        {
            DiscardChanges( true, true );
        }

        #endregion

        #region Constructor and destructor

        // Guid.Empty for a new, unsaved config, which makes DocumentId null.
        private readonly Guid _reportQueryId;
        private readonly IDocumentOperations _documentOperations;
        private DataHeaderViewModel _dataHeaderViewModel;
        private DataFooterViewModel _dataFooterViewModel;
        private bool _isFooterVisible;
        private Dictionary<MtoReportTypes, string> _allReportTypes;
        private DelegateCommand<TagControlItemsChangedEventArgs> _dataTagsChangedCommand;
        private DelegateCommand _setFilterCommand;
        private PsrDelegateCommand _selectPolicyCommand;
        private PsrDelegateCommand _removePolicyCommand;

        // Shared by both public constructors so the document operations are stored before the
        // model is created.
        private ReportQueryConfigEditViewModel( IDocumentOperations documentOperations ) : base()
        {
            _documentOperations = documentOperations;
        }

        // Opens an existing config by id; the model only gets the id here and loads the config
        // later in Initialize. The tab subscribes to removal events so it can react when this
        // config is deleted.
        public ReportQueryConfigEditViewModel( IDocumentOperations documentOperations, Guid configId) : this( documentOperations )
        {
            _reportQueryId = configId;
            Model = new ReportQueryConfigEditModel( configId, OnConfigChanged, OnConfigReportTypeChanged, OpenReport ) { DataRightWriteLost = DataRightWriteLost };
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorReportQueryConfig>( OnConfigRemoved );
        }
        
        // A null config means a new one, which leaves the id empty.
        public ReportQueryConfigEditViewModel( IDocumentOperations documentOperations, JalrotorReportQueryConfig config = null ) : this( documentOperations )
        {
            _reportQueryId = config?.Id ?? Guid.Empty;
            Model = new ReportQueryConfigEditModel( config, OnConfigChanged, OnConfigReportTypeChanged, OpenReport ) { DataRightWriteLost = DataRightWriteLost };
            CurrentSession.Aggregators?.SubscribeRemoveEvent<JalrotorReportQueryConfig>( OnConfigRemoved );
        }

        #endregion

        #region Ribbon command manager methods

        // Acts only in read-only mode: switches the model to editing and refreshes the ribbon and
        // command states.
        [PsrRibbonItem( "GroupEdit", "Edit", @"ImageReportEdit", 0, true )]
        public void ChangeReadonly()
        {
            if( !Model.IsReadonly )
            {
                return;
            }
            Model.EditConfig();
            UpdateCommandsCanExecute();
        }

        [PsrRibbonItem( "GroupEdit", nameof( CommonResource.Close ), @"ImageArrowLeftMulti", 1, false, KeyGesture = "ESC" )]
        public void Close()
        {
            _documentOperations?.CloseDocument( this );
        }

        // IsSaving blocks a second save while one runs and is reset in finally, even when
        // validation returns early.
        [PsrRibbonItem( "GroupEdit", nameof(CommonResource.Save), @"ImageReportSave", 0, true, KeyGesture = "CTRL+S" )]
        public void Save()
        {
            if( Model.IsSaving )
            {
               return;
            }
            if( !Model.UserCanEdit )
            {
                return;
            }
            Model.IsSaving = true;
            // The validity time stamp is moved to the local end of its day before validation, so
            // it stays adjusted even if the name check then stops the save.
            Model.Config.ValidTimeStamp = Model.Config.ValidTimeStamp.LocalEndOfDay();
            try
            {
                // A name that is null, empty or whitespace only is rejected with a warning; a name
                // over 255 characters gets its own message.
                if(string.IsNullOrWhiteSpace(Model.Config.ConfigName))
                {
                    JalrotorMessageBoxHelper.ShowDialog(ExceptionResource.ReportQueryConfigNameEmpty, ExceptionResource.WarningTitle, uiScale: OptionWpfHelper.ApplicationUiScale);
                    return;
                }
                if( Model.Config.ConfigName != null && Model.Config.ConfigName.Length > 255 )
                {
                    JalrotorMessageBoxHelper.ShowDialog( ExceptionResource.ReportQueryConfigNameTooLong, ReportQueryConfigEditViewResource.Save, uiScale: OptionWpfHelper.ApplicationUiScale );
                    return;
                }
                // After a successful save the dirty flag is cleared and commands refreshed; then
                // the tab either closes, if the option says so, or refreshes header and footer
                // with the saved config.
                Model.SaveConfig();
                IsConfigChanged = false;
                UpdateCommandsCanExecute();
                if( OptionWpfHelper.CloseTabAfterSaving )
                {
                    Close();
                }
                else
                {
                    DataHeaderViewModel?.ChangeData( Model.Config );
                    DataFooterViewModel?.ChangeData( Model.Config );
                }
            }
            catch( Exception ex )
            {
                ExceptionNotificationHelper.ShowMessage( ex );
                // DBItemNotActive marks the document's data as not active. DiscardChanges
                // then stops asking before dropping edits, because DataNotActive is checked there.
                if( ex is JalrotorException exception &&  exception.ExceptionCode == JalrotorExceptionCode.DBItemNotActive )
                {
                    _documentOperations.SetDataNotActive( this, true );
                }
            }
            finally
            {
                Model.IsSaving = false;
            }
        }

        // Close and Discard share the ESC gesture; their enable methods return null in opposite
        // modes, Close while editing and Discard while read-only. Discard may ask the user before
        // dropping edits.
        [PsrRibbonItem( "GroupEdit", nameof(CommonResource.Discard), @"ImageArrowLeftMulti", 2, false, KeyGesture = "ESC" )]
        public void Discard()
        {
            DiscardChanges(false);
        }

        // Not available for an unsaved config. The dialog callback sets the flag, so the report is
        // only generated when the user confirms.
        [PsrRibbonItem( "GroupActions", "GenerateReport", @"ImageExecuteMulti", 0, false )]
        public void GenerateReport()
        {
            if( Model.IsNewConfig )
            {
                return;
            }
            var generateReport = false;
            JalrotorMessageBoxHelper.ShowDialog( ReportQueryConfigListViewResource.CreatingReportInBackground, JalrotorMessageBoxViewResource.Information,
                MessageBoxButton.OKCancel, MessageBoxImage.Information, OptionWpfHelper.ApplicationUiScale, () => { generateReport = true; } );
            if( !generateReport )
            {
                return;
            }
            Model.GenerateReportWithProgress();
        } 
        
        // Opens the rights of the config as a separate document tab; skipped for an unsaved
        // config.
        [PsrRibbonItem( "GroupRights", nameof(CommonResource.Rights), @"ImageReleaseMulti", 0, false )]
        public void EditRights()
        {
            if( Model.IsNewConfig )
            {
                return;
            }
            var rightModel = new DataRightViewModel( Model.Config, _documentOperations );
            _documentOperations.AddDocument( DataRightModel.GetDisplayName( Model.Config ), rightModel );
        }

        #endregion

        #region Command-enable methods for ribbon

        // The enable methods return null rather than false in some states; the ribbon service
        // decides what null means. Here null is returned while editing, otherwise the user's edit
        // right.
        public bool? ChangeReadonlyEnabled()
        {
            if (Model.IsReadonly == false)
                return null;
            return Model.UserCanEdit;
        }

        public bool? CloseEnabled()
        {
            if( Model.IsReadonly == false )
            {
                return null;
            }
            return true;
        }

        // Save and Discard return null in read-only mode and otherwise depend on the edit right.
        public bool? SaveEnabled()
        {
            if( Model.IsReadonly )
            {
                return null;
            }
            return Model.UserCanEdit;
        }

        public bool? DiscardEnabled()
        {
            if( Model.IsReadonly )
            {
                return null;
            }
            return Model.UserCanEdit;
        }

        // Returns null for an unsaved config and true otherwise, while EditRightsEnabled returns
        // false in that case.
        public bool? GenerateReportEnabled()
        {
            if( Model.IsNewConfig )
            {
                return null;
            }
            return true;
        }

        public bool? EditRightsEnabled()
        {
            return !Model.IsNewConfig;
        }

        #endregion

        #region Public methods

        public override void Dispose()
        {
            Model?.Dispose();
        }

        public bool Prepare()
        {
            return true;
        }

        // For an existing config whose load left Config null, only the no-access view is shown.
        // Otherwise a new config gets its filter property set and an explicit non-editing state
        // before the model's changes are forwarded.
        public void Initialize()
        {
            try
            {
                Model.Initialize();
                if( !Model.IsNewConfig && Model.Config == null )
                {
                    _documentOperations.ShowNoAccessView( this, true );
                }
                else
                {
                    if( Model.IsNewConfig )
                    {
                        Model.SetFilterProperty();
                        _documentOperations.SetDocumentEditingState( this, false );
                    }

                    Model.PropertyChanged += OnModelPropertyChanged;
                    // A new config shows a placeholder header with the default new-report name and
                    // the current time; the tab is renamed to the shown name.
                    var config = Model.IsNewConfig
                        ? new JalrotorReportQueryConfig { ConfigName = ReportQueryConfigEditViewResource.NewReport, TimeStamp = DateTime.Now }
                        : Model.Config;
                                                
                    DataHeaderViewModel = new DataHeaderViewModel( false, _documentOperations );
                    DataHeaderViewModel.ChangeData( config );
                    Rename( config.ConfigName, config.ConfigName );

                    // The footer is only shown for stored configs and only when the
                    // DisplayFooterArea option is set.
                    IsFooterVisible = !Model.IsNewConfig && OptionWpfHelper.GetBoolOption("DisplayFooterArea", false, false, false );
                    if( !Model.IsNewConfig )
                    {
                       // This runs after IsFooterVisible is set, so the footer follows the option.
                       CreateDataFooter();
                    }

                    // Focus is requested only for a new config that is editable; opening in edit
                    // mode follows the edit right and the EditTabAfterOpening option.
                    if( Model.IsNewConfig && !Model.IsReadonly )
                    {
                        SetFocus();
                    }
                   
                    if( Model.UserCanEdit && OptionWpfHelper.EditTabAfterOpening )
                    {
                        EditConfig();
                    }
                }
                // Cleared last, because property changes raised while loading pass through
                // OnModelPropertyChanged and would otherwise mark the document dirty. Commands are
                // refreshed in finally even after an error.
                IsConfigChanged = false;
            }
            catch( Exception ex )
            {
                ExceptionNotificationHelper.ShowMessage( ex );
            }
            finally
            {
                UpdateCommandsCanExecute();
            }
        }

        public void ActiveChanged( bool isActive ) { }
        
        // A new config has nothing stored to reload, so it is left as is.
        public void Refresh()
        {
            if( Model.IsNewConfig )
            {
                return;
            }
            Initialize();
        }

        // Full type name followed by the config id, e.g. the class name plus "3f2c...-..." in
        // hyphenated form; null for a new config.
        public string DocumentId => _reportQueryId == Guid.Empty ? null : GetType()?.ToString() + Convert.ToString( _reportQueryId );

        #endregion

        #region IDocumentBase

        // Null when the resource is missing or not an ImageSource.
        public ImageSource TabImage => Application.Current.FindResource( @"ImageReportMulti" ) as ImageSource;
                
        // Starts at 100 and raises a change on every set, even for an equal value.
        private double _scale = 100.0;

        public double Scale
        {
            get => _scale;
            set
            {
                _scale = value;
                RaisePropertyChanged( () => Scale );
            }
        }

        #endregion

        #region Private Methods

        // Called back by the model with a report result; a null result is ignored. The HTML result
        // is shown in a new view through ObjectDataBase, with an empty array of alert data, on the
        // UI thread.
        private void OpenReport( ReportResult reportResult, string dataName, Guid dataId )
        {
            if( reportResult == null )
            {
                return;
            }
            RunOnUiThread( () =>
            {
                var objectData = new ObjectDataBase( _documentOperations );
                objectData.ShowViewModelByObjectData( dataId, JalrotorEntityObjectType.EntityObjectTypeReportQueryConfig, dataName, reportResult.HtmlResult, Array.Empty<JalrotorNotifyTriggerAlertAdditionalData>() );
            } );
        }

        // Forwards the model's property name so bindings on equally named view model properties
        // update; any change marks the document dirty only while not read-only.
        private void OnModelPropertyChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
        {
            RaisePropertyChanged( e.PropertyName );
            IsConfigChanged = !Model.IsReadonly;
        }

        // Without document operations the rename is only logged.
        private void Rename( string newDisplayName, string newDisplayHeader )
        {
            if ( _documentOperations == null )
            {
                DebugHelper.AddDebugEntry( "ReportQueryConfigEditViewModel => Rename not possible because _documentOperations are NULL!", PsrTraceCategories.Data );
                return;
            }
            _documentOperations.RenameDocument( this, newDisplayName, newDisplayHeader );
        }
        
        // The old footer is disposed first; when the footer is hidden the property is set to null,
        // otherwise a new one is initialized before it receives the config.
        private void CreateDataFooter()
        {
            DataFooterViewModel?.Dispose();
            if( !IsFooterVisible )
            {
                DataFooterViewModel = null;
                return;
            }
            DataFooterViewModel = new DataFooterViewModel( DataFooterDetail.ReportQueryConfig, _documentOperations );
            DataFooterViewModel.Initialize();
            DataFooterViewModel.ChangeData(Model.Config);
        }

        private void SetFocus()
        {
            FocusEventName = nameof(FrameworkElement.Loaded);
        }
                
        private void EditConfig()
        {
            Model.EditConfig();
            UpdateCommandsCanExecute();
        }

        // Refreshes the ribbon, then the two DevExpress commands, which do not update on their
        // own.
        private void UpdateCommandsCanExecute()
        {
            _documentOperations.RibbonService?.UpdateCommandCanExecute();
            DataTagsChangedCommand.RaiseCanExecuteChanged();
            SetFilterCommand.RaiseCanExecuteChanged();
        }

        private void SelectPolicy()
        {
            if( !SelectPolicyCommand.CanExecute( null ) )
            {
                return;
            }
            PolicySelectionHelper.SelectPolicy( policy => Model.SelectedPolicy = policy );
        }

        private void RemovePolicy()
        {
            if( !RemovePolicyCommand.CanExecute( null ) )
            {
                return;
            }
            Model.SelectedPolicy = null;
        }

        // Reloads the group types with true; any error is shown and swallowed so the caller
        // continues.
        private void UpdateReportGroupTypes()
        {
            try
            {
                Model.LoadAvailableReportGroupTypes( true );
            }
            catch( Exception exception )
            {
                ExceptionNotificationHelper.ShowMessage( exception );
            }
        }

        private void OnConfigReportTypeChanged()
        {
            Model.SetFilterProperty();
        }

        // Runs when the model's config changes: group types reload first, then a new config gets
        // its filter property and the header is refreshed. The tab is renamed in finally, so it
        // follows the config's data name even if the header update fails; with no config it keeps
        // its name.
        private void OnConfigChanged()
        {
            UpdateReportGroupTypes();

            try
            {
                if( Model.IsNewConfig )
                {
                    Model.SetFilterProperty();
                }
                DataHeaderViewModel?.ChangeData( Model.Config );
            }
            catch( Exception exception )
            {
                ExceptionNotificationHelper.ShowMessage( exception );
            }
            finally
            {
                if( Model.Config != null )
                {
                    var header = Model.Config.DataName();
                    Rename( header, header );
                }
            }
        }

        // The question is only asked when the document is dirty, its data is still active and the
        // discard is not forced; declining leaves everything unchanged. Example: forceDiscard
        // false on a dirty tab asks first; DataRightWriteLost passes true and skips it.
        private void DiscardChanges( bool forceDiscard, bool ignoreCloseOption = false )
        {
            if( _documentOperations.DocumentIsEditing( this ) && !_documentOperations.DataNotActive( this ) && !forceDiscard )
            {
                if( !AskIfDocumentClosingIsAllowed() )
                {
                    return;
                }
            }
            // A new config has nothing to fall back to, so discarding closes the tab.
            if( Model.IsNewConfig )
            {
                Close();
                return;
            }
            Model.Discard();
            if( !ignoreCloseOption && OptionWpfHelper.CloseTabAfterDiscarding )
            {
                Close();
                return;
            }
            // After the model discards, the view rebinds the model and report type, clears the
            // dirty flag and renames the tab from the restored data.
            RaisePropertyChanged( () => Model );
            IsConfigChanged = false;
            RaisePropertyChanged( () => ReportType );
            var header = Model.Config.DataName();
            Rename( header, header );
            UpdateCommandsCanExecute();
        }

        // Ignored without a loaded config; a missing tag list is created before being replaced.
        private void DataTagsChanged( TagControlItemsChangedEventArgs e )
        {
            if( Model.Config == null )
            {
                return;
            }

            if( Model.Config.DataTags == null )
            {
                Model.Config.DataTags = new List<JalrotorDataTag>();
            }

            // Only items of type JalrotorTag are kept. The tag list is replaced as a whole, so tags
            // removed in the control are dropped from the config.
            var tags = e.AllTagItems.OfType<JalrotorTag>().Select( tagItem => new JalrotorDataTag { TagId = tagItem.Id, Tag = tagItem, DataId = Model.Config.Id, Data = Model.Config } ).ToList();
            Model.Config.DataTags = tags;

            // In edit mode or for a new config the tags wait for Save; only an existing config in
            // read-only mode is saved at once, with errors shown and not thrown.
            if( Model.IsNewConfig || !Model.IsReadonly )
            {
                return;
            }
            try
            {
                Model.SaveConfig();
            }
            catch( Exception ex )
            {
                ExceptionNotificationHelper.ShowMessage( ex );
            }

        }

        // The dialog edits a copy, so the config's filter is only replaced when the dialog calls
        // the update callback, which completes at once. The window opens at 600 by 600, resizable
        // down to 600 by 400.
        private void SetFilter()
        {
            if( Model.Config == null )
            {
                return;
            }

            var clonedFilter = Model.Config.Filter.CopyListFilter<ListFilter>();

            Func<ListFilter, Task> updateFilterAction = newFilter =>
            {
                Model.Config.Filter = newFilter;
                return Task.CompletedTask;
            };

            var options = new DialogOptions( 600, 600 )
            {
                AllowResize = true,
                WindowStyle = WindowStyle.ToolWindow,
                MinWidth = 600,
                MinHeight = 400
            };
            FilterWindowHelper.ShowFilter( clonedFilter, ReportQueryConfigEditViewResource.FilterWindowTitle, updateFilterAction, options );
        }

        // Reacts only when both ids match and are not empty, then switches this tab to the
        // no-access view.
        private void OnConfigRemoved( JalrotorReportQueryConfig removedConfig )
        {
            if( Model?.Config == null || removedConfig == null || removedConfig.Id == Guid.Empty || Model.Config.Id != removedConfig.Id )
            {
                return;
            }
            
            _documentOperations.ShowNoAccessView( this, false );
        }

        #endregion
    }
}
