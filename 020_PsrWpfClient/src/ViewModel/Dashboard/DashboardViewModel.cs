/*
 * Hosts a dashboard of widget view models inside a DevExpress DockLayoutManager and stores the set
 * of widgets and their dock layout in a per-user option. When the view fires LoadedCommand, Load
 * rebuilds each stored widget by reflection from its saved view-model type and constructor
 * arguments. The returned layout string is then restored into the dock manager. Ribbon commands
 * switch between a read-only mode, where widgets receive refresh ticks, and an edit mode, where
 * widgets can be added, renamed, resized or closed and each change is reported to the document
 * operations as unsaved editing. Save writes the layout and each visible widget's document option
 * back to the user option, Discard reloads it, and Reset deletes it so the default is loaded;
 * every add or remove rechecks the widget count against an allowed maximum.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors.Settings;
using AlleRo;
using MtoSerializationLib;
using PsrClientLayer;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Interfaces;
using PsrClientLayer.Models;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;
using BridaTix.Enums;
using BridaTix.Helpers;
using BridaTix.Interfaces;
using BridaTix.Ribbon;
using BridaTix.ViewModel;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Dashboard.Widgets;
using PsrWpfClient.ViewModel.Documents;
using PsrWpfClient.ViewModel.Formulars;
using PsrWpfClient.ViewModel.Logbook;
using PsrWpfClient.ViewModel.Notifications;
using PsrWpfClient.ViewModel.OrganisationUnit;
using PsrWpfClient.ViewModel.Passwords;
using PsrWpfClient.ViewModel.PasswordReset;
using PsrWpfClient.ViewModel.Role;
using PsrWpfClient.Wpf.Commands;
using PsrWpfClient.Wpf.Helper;
using PsrWpfClient.Wpf.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using PsrWpfClient.ViewModel.Applications;
using PsrWpfClient.ViewModel.Common;
using PsrWpfClient.ViewModel.Profiles;
using Binding = System.Windows.Data.Binding;
using BindingMode = System.Windows.Data.BindingMode;
using Application = System.Windows.Application;

namespace PsrWpfClient.ViewModel.Dashboard
{
    /// <summary>
    /// Registers the ribbon page "PageDashboard" with four groups. Each method or property marked
    /// with PsrRibbonItem below is placed into one of these groups, and the CanExecute region holds
    /// an Enabled method for each item name.
    /// </summary>
    [PsrRibbonPage("PageDashboard", 0, "GroupDashboard", "GroupAddWidget", "GroupActions", "GroupDebug")]
    public class DashboardViewModel : PsrViewModelBase, IDocumentBase, IDashboardOperations
    {

        #region Attribute

        /// <summary>
        /// Host that tracks this dashboard as an open document; it receives the editing state,
        /// close requests and ribbon updates. Most calls go through the null-conditional operator,
        /// so a null host makes those calls do nothing.
        /// </summary>
        private readonly IDocumentOperations _documentOperations;
        /// <summary>
        /// Key of the per-user option that stores the layout and widgets. It is built once in the
        /// constructor and used by Load, SaveInternal and the delete in Load.
        /// </summary>
        private readonly string _optionName;
        /// <summary>
        /// Object types this dashboard shows. They feed the option key, the tab image and the
        /// data-object filters of the activity and notification widgets.
        /// </summary>
        private readonly JalrotorEntityObjectType[] _objectTypes;

        private bool _isReadOnly;
        private DashboardOptionWpfHelper _dashboardOptionWpfHelper;
        private bool _allowSplitters;

        private WidgetHelper _activeWidget;
        private Dictionary<WidgetType, string> _widgetTypesDictionary;
        /// <summary>
        /// Set only after a stored layout has been restored successfully, so Loaded restores at
        /// most once per instance.
        /// </summary>
        private bool _layoutLoaded;
        /// <summary>
        /// True once the widget count reaches the allowed maximum; AddWidget refuses to add while
        /// it is set.
        /// </summary>
        private bool _maxWidgetsReached;
        private bool _isWidgetVisible;
        private bool _isLoading;
        /// <summary>
        /// Widget kind chosen in the ribbon combo box; null means nothing is selected, and
        /// AddWidget then does nothing.
        /// </summary>
        private WidgetType? _selectedWidgetType;

        private PsrDelegateCommand<DockLayoutManager> _loadedCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Starts in read-only mode with an empty widget list; widgets only appear after Loaded or
        /// AddWidget runs.
        /// </summary>
        public DashboardViewModel(IDocumentOperations documentOperations, params JalrotorEntityObjectType[] objectTypes) : base()
        {
            _documentOperations = documentOperations;
            _objectTypes = objectTypes;
            // The key suffix is the sum of the object types' integer values. For example, types
            // that convert to 2 and 5 give "WidgetOption_7", and no types give "WidgetOption_0".
            _optionName = $"WidgetOption_{objectTypes.Aggregate(0, (current, objectType) => current + (int)objectType)}";
            Model = new DashboardModel();
            WidgetHelperList = new ObservableCollection<WidgetHelper>();
            // Every add or remove re-reads the allowed widget count; Dispose removes this handler
            // again.
            WidgetHelperList.CollectionChanged += WidgetHelperListOnCollectionChanged;
            // Set after the list exists, because the IsReadOnly setter walks WidgetHelperList.
            IsReadOnly = true;
            MaxWidgetsReached = false;
        }
        #endregion

        public ObservableCollection<WidgetHelper> WidgetHelperList { get; }

        /// <summary>
        /// Built lazily on first read and then cached, with one entry per WidgetType value whose
        /// text is the localized resource named after that value. The ribbon combo box created in
        /// UpdateWidgetDictionary binds to this property by name.
        /// </summary>
        public Dictionary<WidgetType, string> WidgetTypesDictionary
        {
            get
            {
                if (_widgetTypesDictionary == null)
                {
                    _widgetTypesDictionary = new Dictionary<WidgetType, string>();
                    foreach (var widgetType in Enum.GetValues(typeof(WidgetType)))
                    {
                        var val = LanguageHelper.GetStringResourceByName(widgetType.ToString(), typeof(DashboardViewResource));
                        _widgetTypesDictionary.Add((WidgetType)widgetType, val);
                    }
                }

                return _widgetTypesDictionary;
            }
        }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            // Each widget is set active only in edit mode, and splitters are allowed only then, so
            // read-only dashboards cannot be rearranged by dragging.
            set
            {
                _isReadOnly = value;
                WidgetHelperList.ForEach(i => i.SetActive(!_isReadOnly));
                AllowSplitters = !_isReadOnly;
                RaisePropertyChanged(() => IsReadOnly);
            }
        }

        /// <summary>
        /// Set when a dock item is activated or a widget is added, and cleared when that widget is
        /// closed. Renaming, deselecting and ActiveChanged act on this widget.
        /// </summary>
        public WidgetHelper ActiveWidget
        {
            get => _activeWidget;
            set
            {
                _activeWidget = value;
                RaisePropertyChanged(() => ActiveWidget);
            }
        }


        /// <summary>
        /// Holds the layout string and the widget options last loaded or saved. Load rebuilds
        /// widgets from it, and SaveInternal replaces it with a new instance.
        /// </summary>
        public DashboardOptionWpfHelper DashboardOptionWpfHelper
        {
            get => _dashboardOptionWpfHelper;
            set
            {
                _dashboardOptionWpfHelper = value;
                RaisePropertyChanged(() => DashboardOptionWpfHelper);
            }
        }

        /// <summary>
        /// Mirrors the edit mode and is set only from the IsReadOnly setter.
        /// </summary>
        public bool AllowSplitters
        {
            get => _allowSplitters;
            private set
            {
                _allowSplitters = value;
                RaisePropertyChanged(() => AllowSplitters);
            }
        }
        public bool LayoutLoaded
        {
            get => _layoutLoaded;
            set => SetProperty(ref _layoutLoaded, value, () => LayoutLoaded);
        }
        public bool MaxWidgetsReached
        {
            get => _maxWidgetsReached;
            set => SetProperty(ref _maxWidgetsReached, value, () => MaxWidgetsReached);
        }
        /// <summary>
        /// True while at least one widget in the list reports itself visible; it is recomputed
        /// after a dock item closes.
        /// </summary>
        public bool IsWidgetVisible
        {
            get => _isWidgetVisible;
            set
            {
                _isWidgetVisible = value;
                RaisePropertyChanged(() => IsWidgetVisible);
            }
        }

        public DashboardModel Model { get; }

        /// <summary>
        /// Set by Loaded from the view. Save, Discard, Reset and CreateDashboardTemplate trace an
        /// error and return when it is still null.
        /// </summary>
        public DockLayoutManager DockLayoutManager { get; set; }


        #region private Methods

        /// <summary>
        /// Only the focused widget shows its options. If the selected content is not an
        /// IWidgetBase, focusedItem is null, so every widget hides its options.
        /// </summary>
        private void SetVisibilityOnFocusedItem(WidgetHelper selectedWidgetHelper)
        {
            var focusedItem = selectedWidgetHelper.Content as IWidgetBase;
            foreach (var widget in WidgetHelperList.Select(w => w.Content).OfType<IWidgetBase>())
            {
                widget.ShowWidgetOptions = widget == focusedItem;
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// Ignores a null helper, so activating a non-widget item keeps the current ActiveWidget.
        /// </summary>
        public void DockItemActivated(WidgetHelper activatedWidgetHelper)
        {
            if (activatedWidgetHelper == null)
            {
                return;
            }
            ActiveWidget = activatedWidgetHelper;

            SetVisibilityOnFocusedItem(activatedWidgetHelper);
        }

        /// <summary>
        /// Removing the helper fires the collection handler, which re-checks the widget limit. Even
        /// for a null helper, visibility is recomputed and the dashboard is marked as edited.
        /// </summary>
        public void DockItemClosing(WidgetHelper closingWidgetHelper)
        {
            if (closingWidgetHelper != null)
            {
                WidgetHelperList.Remove(closingWidgetHelper);
                if (Equals(ActiveWidget, closingWidgetHelper))
                {
                    ActiveWidget = null;
                }
            }

            IsWidgetVisible = WidgetHelperList.Any(w => w.IsVisible);

            DashboardChanged(true);
        }

        /// <summary>
        /// Opens a modal string editor for the active widget's name. It expects ActiveWidget to be
        /// set, because the confirm action reads and writes it.
        /// </summary>
        public void SetWidgetDisplayName()
        {
            var editContent = new EditViewModel(DashboardViewResource.WidgetNameDescription, EditType.EditTypeString, "",DashboardViewResource.WidgetNameTitle, OptionWpfHelper.ApplicationUiScale)
            {
                InfoText = DashboardViewResource.WidgetNameTitle
            };
            // Runs on confirmation. An unchanged name returns early, so the dashboard is not
            // marked as edited for a no-op rename.
            editContent.ConfirmAction = () =>
            {
                if (ActiveWidget.DisplayName == (string)editContent.Value)
                {
                    return;
                }

                ActiveWidget.DisplayName = (string)editContent.Value;
                DashboardChanged(true);
            };
            editContent.SetButtons(MessageBoxButton.OKCancel);
            JalrotorMessageBoxHelper.ShowDialog("", "", editContent, false);
            // Disposed only after ShowDialog returns, which is after ConfirmAction has had its
            // chance to run.
            editContent.Dispose();
        }

        /// <summary>
        /// The handler is async void, so every failure must be caught here; errors are shown as a
        /// notification instead of being raised on the UI thread.
        /// </summary>
        private async void WidgetHelperListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove change the count. Reset, caused by Clear in Load, leaves the
            // flag as it was.
            if (e.Action!=NotifyCollectionChangedAction.Add && e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            try
            {
                // The limit is fetched again on every change instead of being cached. If the
                // option is not an MtoOptionInteger, MaxWidgetsReached keeps its previous value.
                var setting = await Model.LoadAsync<JalrotorOption>(()=> OptionWpfHelper.GetOption("AllowedModuleWidgetsCount", CurrentSession.User)) as MtoOptionInteger;
                if (setting != null)
                {
                    var value = setting.ValueInteger;
                    // The limit counts as reached when the list is at or above it. For example, a
                    // limit of 4 with 4 widgets gives true, and with 3 widgets gives false.
                    MaxWidgetsReached = value <= WidgetHelperList.Count;
                }
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }

        /// <summary>
        /// Rebuilds WidgetHelperList from the stored option, or from the default when loadDefault
        /// is true or the stored option cannot be read. It returns the layout string for the caller
        /// to restore into the DockLayoutManager after the widgets exist. It returns null on a
        /// connection failure, on a failed delete, or when there is no layout or no options.
        /// </summary>
        public string Load(bool loadDefault)
        {
            WidgetHelperList.Clear();
            if (!loadDefault)
            {
                try
                {
                    DashboardOptionWpfHelper =  OptionWpfHelper.GetObjectOption<DashboardOptionWpfHelper>(_optionName, CurrentSession.User, true);

                }
                catch (Exception exception)
                {
                    // If the connection is down, the document is closed before the message is
                    // shown and nothing is loaded. Any other read failure falls through to the
                    // default path below.
                    var isConnectionDown = ExceptionNotificationHelper.IsExceptionConnectionDownException(exception);
                    if(isConnectionDown)
                    {
                        _documentOperations?.CloseDocument(this);
                    }
                    ExceptionNotificationHelper.ShowMessage(exception);
                    if (isConnectionDown)
                    {
                        return null;
                    }
                    loadDefault = true;
                }
            }

            if (loadDefault)
            {
                try
                {
                    // Removes the user's stored option so the next read returns the default. If
                    // the delete fails, loading stops and nothing is rebuilt.
                    OptionWpfHelper.DeleteOption(_optionName, CurrentSession.User.Id);
                }
                catch (Exception exception)
                {
                    ExceptionNotificationHelper.ShowMessage(exception);
                    return null;
                }
                WidgetHelperList.Clear();
                // Loading the default leaves the dashboard in a saved state, so no pending edits
                // are reported.
                DashboardChanged(false);
                DashboardOptionWpfHelper = OptionWpfHelper.GetObjectOption<DashboardOptionWpfHelper>(_optionName, CurrentSession.User, false);
            }

            // Both a layout and an options list are required; either one missing yields null and
            // leaves the widget list empty.
            if (string.IsNullOrEmpty(DashboardOptionWpfHelper?.Layout) || DashboardOptionWpfHelper.Options == null)
            {
                return null;
            }
            foreach (var dashboardOption in DashboardOptionWpfHelper.Options)
            {
                try
                {
                    // Resolves the stored view-model type name and finds the constructor whose
                    // parameter types match the stored list. An unknown type or a signature
                    // mismatch skips just that widget.
                    var constructor = Type.GetType(dashboardOption.DocumentOption.ViewModel)?.GetConstructor(dashboardOption.DocumentOption.ConstructorTypes.ToArray());
                    if (constructor == null)
                    {
                        continue;
                    }
                    // Stored arguments cannot hold live objects, so they are replaced by position.
                    // Module view-model parameters receive this dashboard's document operations
                    // object, and a DashboardViewModel parameter receives this instance. The
                    // replacement writes into DashboardOptionWpfHelper's own lists.
                    for (var index = 0; index < dashboardOption.DocumentOption.ConstructorParameters.Count; index++)
                    {
                        var parameterType = dashboardOption.DocumentOption.ConstructorTypes[index];
                        if (parameterType == typeof(PasswordsModuleViewModel) ||
                            parameterType == typeof(DocumentsModuleViewModel) ||
                            parameterType == typeof(OrganisationUnitsModuleViewModel) ||
                            parameterType == typeof(RolesModuleViewModel) ||
                            parameterType == typeof(FormularsModuleViewModel) ||
                            parameterType == typeof(NotificationsModuleViewModel) ||
                            parameterType == typeof(LogbookModuleViewModel) ||
                            parameterType == typeof(ApplicationsModuleViewModel) ||
                            parameterType == typeof(PasswordResetModuleViewModel))
                        {
                            dashboardOption.DocumentOption.ConstructorParameters[index] = _documentOperations;
                        }
                        
                        if (parameterType == typeof(DashboardViewModel))
                        {
                            dashboardOption.DocumentOption.ConstructorParameters[index] = this;
                        }
                    }

                    // Results that are not PsrViewModelBase are dropped.
                    if (!(constructor.Invoke(dashboardOption.DocumentOption.ConstructorParameters.ToArray())
                        is PsrViewModelBase newContent))
                    {
                        continue;
                    }

                    // IsSaved marks the widget as coming from the stored option, and Name carries
                    // the saved dock name.
                    var newHelper= new WidgetHelper(newContent)
                    {
                        IsSaved = true,
                        Name = dashboardOption.Name
                    };
                    WidgetHelperList.Add(newHelper);

                    (newContent as IDocumentBase)?.Initialize();
                    // Setting IsReadOnly again after each add pushes the inactive state onto the
                    // newly created widget.
                    IsReadOnly = true;
                }
                catch (Exception exception)
                {
                    // A widget that throws during construction or initialization is only logged,
                    // and the remaining widgets still load.
                    DebugHelper.AddDebugEntry(exception);
                }
            }

            IsLoading = false;

            return DashboardOptionWpfHelper.Layout;
        }

        /// <summary>
        /// Collects a DashboardItemOption for each widget that is visible and has a document
        /// option, then replaces DashboardOptionWpfHelper with the layout string and these options.
        /// When isDefault is true, the result is written as JSON to Widgets.txt in path; otherwise
        /// it is stored as the user's option.
        /// </summary>
        private void SaveInternal(string layoutString,  bool isDefault, string path = null)
        {
            var dashboardItemOptions = new List<DashboardItemOption>();
            foreach (var helper in WidgetHelperList)
            {
                var dashboardItemOption = new DashboardItemOption();
                // Hidden widgets and widgets without content are not saved, so they are gone after
                // the next Load.
                if (helper?.Content == null || !helper.IsVisible)
                {
                    continue;
                }

                var docOption = helper.Content.Option;
                if (docOption == null)
                {
                    continue;
                }
                dashboardItemOption.DocumentOption = docOption;
                dashboardItemOption.Name = helper.Name;
                dashboardItemOptions.Add(dashboardItemOption);
                // Each saved widget is marked as saved and inactive before persistence is
                // attempted, even if the write below fails.
                helper.IsSaved = true;
                helper.IsActive = false;
            }

            this.DashboardOptionWpfHelper = new DashboardOptionWpfHelper()
            {
                Layout = layoutString,
                Options = dashboardItemOptions
            };

            try
            {
                if (isDefault)
                {
                    var result = JsonSerializer.SerializeObject(DashboardOptionWpfHelper);
                    var sw = new StreamWriter(path+ "\\"+ "Widgets.txt", false);
                    sw.Write(result);
                    sw.Close();
                }
                else
                { 
                    OptionWpfHelper.UpdateOptionObject(_optionName,null, DashboardOptionWpfHelper, CurrentSession.User.Id);
                }
                // After a successful write, the editing state is cleared and the read-only flag is
                // flipped; called from edit mode this returns the dashboard to read-only. A failed
                // write only shows a message and keeps the current mode.
                DashboardChanged(false);
                ChangeReadOnly();
                DeselectActiveItem();
            }
            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }

        /// <summary>
        /// Flips the mode rather than setting it, so its result depends on the current state.
        /// </summary>
        public void ChangeReadOnly()
        {
            IsReadOnly = !IsReadOnly;
        }

        /// <summary>
        /// Hides the options of the active widget without clearing ActiveWidget.
        /// </summary>
        public void DeselectActiveItem()
        {
            if (ActiveWidget?.Content is IWidgetBase widget)
            {
                widget.ShowWidgetOptions = false;
            }
        }
        /// <summary>
        /// Unlike DockItemClosing, this only removes the helper and does not mark the dashboard as
        /// edited.
        /// </summary>
        public void WidgetClosed(WidgetHelper widgetHelper)
        {
            WidgetHelperList.Remove(widgetHelper);
        }

        /// <summary>
        /// Shows a save dialog and returns null on cancel. Otherwise it writes the widget JSON as
        /// Widgets.txt next to the chosen file and returns the chosen file name, which
        /// CreateDashboardTemplate then fills with the XML layout.
        /// </summary>
        public string GetDashboardTemplateFileDirectory(string layout)
        {
            var dialog = new Microsoft.Win32.SaveFileDialog()
            {
                Filter = "Xml file (*.xml)| *.xml|Text file (*.txt)| *.txt"
            };
            if (!(dialog.ShowDialog() ?? false))
            {
                return null;
            }
            var directory = Path.GetDirectoryName(dialog.FileName);
            SaveInternal(layout, true, directory);
            return dialog.FileName;
        }
        #endregion

        /// <summary>
        /// While read-only, size changes do not mark the dashboard as edited; only resizing in edit
        /// mode does.
        /// </summary>
        public void LayoutItemSizeChanged()
        {
            if (IsReadOnly)
            {
                return;
            }

            DashboardChanged(true);
        }

        /// <summary>
        /// Refresh ticks reach widgets only in read-only mode, so widgets are not reloaded while
        /// the user is editing.
        /// </summary>
        internal override void OnRefreshTimer()
        {
            base.OnRefreshTimer();

            if (!IsReadOnly || WidgetHelperList == null || WidgetHelperList.Count == 0)
            {
                return;
            }
            foreach (var widget in WidgetHelperList)
            {
                widget.Content.OnRefreshTimer();
            }
        }

        #region Discard

        /// <summary>
        /// Asks for confirmation only when the host reports unsaved edits; if the user declines, it
        /// returns null and nothing changes. Otherwise it drops the editing state, reloads the
        /// stored option, returns to read-only and returns the layout held afterwards.
        /// </summary>
        private string DiscardInternal()
        {
            if ((_documentOperations?.DocumentIsEditing(this) ?? false) && !AskIfDocumentClosingIsAllowed())
            {
                return null;
            }
            DashboardChanged(false);
            Load(false);
            IsReadOnly = true;
            return DashboardOptionWpfHelper?.Layout;
        }
        #endregion

        #region Layout
        /// <summary>
        /// Target of LoadedCommand. It stores the manager every time it runs but restores a layout
        /// only until one restore has succeeded.
        /// </summary>
        private void Loaded(DockLayoutManager dockLayoutManager)
        {
            if (dockLayoutManager == null)
            {
                PsrTrace.ReportMessage(null, $"DahboardViewModel->{nameof(Loaded)}: The {nameof(DockLayoutManager)} is null!", EscalationLevels.ErrorMessage, PsrTraceCategories.WpfAndUi);
                return;
            }
            DockLayoutManager = dockLayoutManager;
            try
            {
                // Later Loaded calls return here, so switching away and back does not rebuild
                // widgets. A failed or empty load leaves the flag false, so the next call retries.
                if (LayoutLoaded)
                {
                    return;
                }

                var layout = Load(false);
                if (layout==null)
                {
                    return;
                }

                // The layout is encoded as UTF-8 for the restore, so non ASCII characters in it
                // round trip.
                var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout));
                stream.Seek(0, SeekOrigin.Begin);
                dockLayoutManager.RestoreLayoutFromStream(stream);
                // Read-only is forced after the restore, and LayoutLoaded is set only once the
                // restore has completed without throwing.
                IsReadOnly = true;
                LayoutLoaded = true;
            }

            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
           
        }
        #endregion

        #region Widget Content Changed
        /// <summary>
        /// Forwards changed data to each widget whose content implements IWidgetContentChanged;
        /// other widgets are skipped.
        /// </summary>
        public void ChangeWidgetContent<T>(List<T> datas) where T : JalrotorData
        {
            foreach (var widget in WidgetHelperList.Select(h => h.Content).OfType<IWidgetContentChanged>())
            {
                widget.WidgetContentChanged(datas);
            }
        }
        #endregion

        #region Widget renamen

        /// <summary>
        /// Returns the active widget's name after the dialog, whether or not it changed, so
        /// ActiveWidget must not be null.
        /// </summary>
        public string RenameWidget()
        {
            SetWidgetDisplayName();
       
            return ActiveWidget.DisplayName;
        }

        #endregion

        /// <summary>
        /// True reports unsaved edits to the host, and false reports a saved state. Every change
        /// path in this class goes through here.
        /// </summary>
        public void DashboardChanged(bool editMode)
        {
            _documentOperations?.SetDocumentEditingState(this, editMode);
        }

        /// <summary>
        /// No preparation is needed, so preparation always succeeds.
        /// </summary>
        public bool Prepare()
        {
            return true;
        }
        public void Initialize()
        {
        }

        /// <summary>
        /// Shows or hides the active widget's options with the document's activation. On
        /// activation, the ribbon combo box is rebuilt so its enabled state matches the current
        /// mode.
        /// </summary>
        public void ActiveChanged(bool isActive)
        {
            if (ActiveWidget?.Content is IWidgetBase widget)
            {
                widget.ShowWidgetOptions = isActive;
            }

            if (isActive)
            {
                UpdateWidgetDictionary();
            }
        }

        /// <summary>
        /// Replaces the ribbon item "WidgetList", which is the item declared on SelectedWidgetType,
        /// with a combo box showing WidgetTypesDictionary entries. The box is enabled only in edit
        /// mode, because SelectedWidgetTypeEnabled returns null when read-only.
        /// </summary>
        private void UpdateWidgetDictionary()
        {
            var dt = Application.Current.FindResource("RibbonWidgetListItemTemplate") as DataTemplate;
            var comboBoxEditSettings = new ComboBoxEditSettings
            {
                ValueMember = "Key",
                DisplayMember = "Value",
                IsTextEditable = false,
                AllowSpinOnMouseWheel = false,
                IsEnabled = SelectedWidgetTypeEnabled() ?? false,
                ItemTemplate = dt

            };
            // Items are bound to WidgetTypesDictionary by name, with each key as the value and the
            // localized text as the display.
            comboBoxEditSettings.SetBinding(LookUpEditSettingsBase.ItemsSourceProperty,
                new Binding("WidgetTypesDictionary") { Mode = BindingMode.OneWay });
            var ribbonItem = new UpdateBarItem
            {
                CustomEditSettings = comboBoxEditSettings
            };

            _documentOperations.RibbonService?.UpdateBarItem("WidgetList", ribbonItem);
        }
       
        #region IDocumentBase
     
        public bool DataAvailable => true;

       
        /// <summary>
        /// Refreshes only widgets whose content implements IDocumentBase.
        /// </summary>
        public void Refresh()
        {
            WidgetHelperList?.Where(h => h.Content is IDocumentBase).Select(h => h.Content as IDocumentBase).ForEach(w => w.Refresh());
        }

        /// <summary>
        /// Uses the image of the first object type, or null when the dashboard has no object types.
        /// </summary>
        public ImageSource TabImage
        {
            get
            {
                var objectType = _objectTypes?.FirstOrDefault();
                return objectType.HasValue ? objectType.GetImage() : null;
            }
        }

        /// <summary>
        /// Uses the type name as the id, so every DashboardViewModel instance reports the same id.
        /// </summary>
        public string DocumentId => Convert.ToString(GetType());

        public double Scale { get; set; }

     
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        #endregion

        #region Ribbon

        #region Save

        /// <summary>
        /// Reads the current dock layout as text and saves it as the user's option. It is enabled
        /// only in edit mode with a DockLayoutManager.
        /// </summary>
        [PsrRibbonItem("GroupDashboard", "Save", "ImageChartAreaCheck", 0, true, KeyGesture = "CTRL+S", UseCommandManager = true)]
        public void Save()
        {
            if (DockLayoutManager == null)
            {
                PsrTrace.ReportMessage(null, $"DahboardViewModel->{nameof(Save)}: The {nameof(DockLayoutManager)} is null!", EscalationLevels.ErrorMessage, PsrTraceCategories.WpfAndUi);
                return;
            }

            try
            {
                // The stream is rewound after writing, so the reader starts at the layout's
                // beginning.
                var stream = new MemoryStream();
                DockLayoutManager.SaveLayoutToStream(stream);
                stream.Seek(0, SeekOrigin.Begin);
                var reader = new StreamReader(stream);
                var layoutString = reader.ReadToEnd();
                SaveInternal(layoutString, false);
            }

            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }
        #endregion

        #region Edit

        /// <summary>
        /// Toggles the mode. When edit mode is entered, the widget combo box is rebuilt so it
        /// becomes enabled.
        /// </summary>
        [PsrRibbonItem("GroupDashboard", "Edit", "ImageChartAreaEdit", 1, true, UseCommandManager = true)]
        public void Edit()
        {
            ChangeReadOnly();
            if (!IsReadOnly)
            {
                UpdateWidgetDictionary();
            }
        }

        #endregion

        #region Close

        [PsrRibbonItem("GroupDashboard", "Close", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC", UseCommandManager = true)]
        public void Close()
        {
            _documentOperations?.CloseDocument(this);
        }

        /// <summary>
        /// Throws away unsaved changes by reloading the stored option. If DiscardInternal returns
        /// null, because the user declined or no layout exists, the dock layout is left as it is.
        /// </summary>
        [PsrRibbonItem("GroupDashboard", "Discard", "ImageArrowLeftMulti", 3, false, KeyGesture = "ESC", UseCommandManager = true)]
        public void Discard()
        {
            if (DockLayoutManager == null)
            {
                PsrTrace.ReportMessage(null, $"DahboardViewModel->{nameof(Discard)}: The {nameof(DockLayoutManager)} is null!", EscalationLevels.ErrorMessage, PsrTraceCategories.WpfAndUi);
                return;
            }
            var layout = DiscardInternal();
            if (layout==null)
            {
                return;
            }
            var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout));
            stream.Seek(0, SeekOrigin.Begin);
            DockLayoutManager.RestoreLayoutFromStream(stream);

        }

        #endregion

        #region AddWidget
        /// <summary>
        /// Adds one widget of the selected kind in edit mode. Each case wraps the new content in a
        /// WidgetHelper, adds it (which rechecks the limit), makes it active and initializes it.
        /// The dashboard is then marked as edited.
        /// </summary>
        [PsrRibbonItem("GroupAddWidget", "AddWidget", "ImageWidgetAdd", 0, true, UseCommandManager = true)]
        public void AddWidget()
        {
            // Shows an information dialog instead of adding when the limit was reached by an
            // earlier add or remove.
            if (MaxWidgetsReached)
            {
                JalrotorMessageBoxHelper.ShowDialog(DashboardViewResource.MaxWidgetsReachedInformationDescription, DashboardViewResource.MaxWidgetsReachedInformationTitle, MessageBoxButton.OK, MessageBoxImage.Information, Scale, null);
                return;
            }
            if (SelectedWidgetType == null)
            {
                return;
            }
            switch (SelectedWidgetType)
            {
                case WidgetType.WidgetContainerListViewModel:
                {
                    try
                    {
                        // Uses the default password-container filter. A failure here is only
                        // reported, and the switch still breaks normally.
                        var newContent = new WidgetContainerListViewModel(Model.GetContainerListFilter(containerType: JalrotorContainerType.ContainerPassword, defaultFilter: true), this, _documentOperations);
                        var helper = new WidgetHelper(newContent);
                        WidgetHelperList.Add(helper);
                        ActiveWidget = helper;
                        newContent.Initialize();
                        break;
                    }
                    catch (Exception exception)
                    {
                        ExceptionNotificationHelper.ShowMessage(exception);
                    }

                    break;
                }
                case WidgetType.WidgetActivityViewModel:
                {
                    // Builds a non-saved filter from two groups: one enabling every object type of
                    // this dashboard, and one enabling logbook events.
                    var filter = new ListFilter()
                    { 
                        FilterGroups = new List<ListFilterGroup>(),
                        SaveFilter = false
                    };
                    var groupDataObject = new ListFilterGroupDataObject()
                    { 
                        DataObjectFilters = new List<ListFilterObjectDataObject>()
                    };
                    // With no object types, the data-object group stays empty.
                    _objectTypes.ForEach(t => groupDataObject.DataObjectFilters.Add(new ListFilterObjectDataObject() { DataObject = t, FilterActive = true }));
                    var groupEvents = new ListFilterGroupLogbookEvent()
                    {
                        EventFilters = new List<ListFilterObjectLogbookEvent>()
                    };
                    // Every logbook event is enabled, and MtoLogbookEventChange is
                    // added again after the loop, so it appears twice in the filter.
                    foreach (var logEvent in (JalrotorLogbookEvent[])Enum.GetValues(typeof(JalrotorLogbookEvent)))
                    {
                        groupEvents.EventFilters.Add(new ListFilterObjectLogbookEvent() { LogbookEvent = logEvent, FilterActive = true });
                    }

                    groupEvents.EventFilters.Add(new ListFilterObjectLogbookEvent() { LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventChange, FilterActive = true });

                    filter.FilterGroups.Add(groupDataObject);
                    filter.FilterGroups.Add(groupEvents);

                    var newContent = new WidgetActivityViewModel(filter, this, _documentOperations);
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    newContent.Initialize();
                    break;
                }
                case WidgetType.WidgetTagUsagesViewModel:
                {
                    var newContent = new WidgetTagUsagesViewModel(this);
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    newContent.Initialize();
                    break;
                }
                case WidgetType.UserProfileCardViewModel:
                {
                    // This widget is loaded through Refresh with the current user instead of
                    // Initialize, and it shows the contact tab.
                    var newContent = new UserProfileCardViewModel(showContactTab: true)
                    {
                       User = CurrentSession.User
                    };
                    newContent.Refresh();
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    break;
                }
                case WidgetType.WidgetTeamViewModel:
                {
                    var newContent = new WidgetTeamViewModel(this);
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    newContent.Initialize();
                    break;
                }
                case WidgetType.WidgetOrganisationUnitViewModel:
                {
                    var newContent = new WidgetOrganisationStatisticsViewModel(this, _documentOperations);
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    newContent.Initialize();
                    break;
                }
                case WidgetType.WidgetPasswordQualityViewModel:
                {
                    var filter = new ContainerListFilter()
                    {
                        FilterGroups = new List<ListFilterGroup>(),
                        SaveFilter = false,
                    };

                    var organisationUnitFilter = new ListFilterGroupOrganisationUnit()
                    {
                        OrganisationUnitFilter = new ListFilterObjectOrganisationUnit()
                    };
                    filter.FilterGroups.Add(organisationUnitFilter);
                    
                    var newContent = new WidgetPasswordQualityViewModel(this, _documentOperations);
                    var helper = new WidgetHelper(newContent);
                    WidgetHelperList.Add(helper);
                    ActiveWidget = helper;
                    newContent.Initialize();
                    break;
                }

                case WidgetType.ObjectNotificationsViewModel:
                {
                    var filter = new ListFilter()
                    {
                        FilterGroups = new List<ListFilterGroup>(),
                        SaveFilter = false
                    };
                    var groupDataObject = new ListFilterGroupDataObject()
                    {
                        DataObjectFilters = new List<ListFilterObjectDataObject>()
                    };
                    _objectTypes.ForEach(t => groupDataObject.DataObjectFilters.Add(new ListFilterObjectDataObject() { DataObject = t, FilterActive = true }));
                    filter.FilterGroups.Add(groupDataObject);

                    // Options are shown from the start, and this content is initialized before its
                    // helper is created and added.
                    var newContent = new ObjectNotificationsViewModel(filter, this, _documentOperations) { ShowWidgetOptions = true };
                    newContent.Initialize();
                    var helper = new WidgetHelper(newContent);
                    ActiveWidget = helper;
                    WidgetHelperList.Add(helper);
                    break;
                }

                default:
                    // Any WidgetType value without a case throws, so a new enum value needs its
                    // own case here.
                    throw new ArgumentOutOfRangeException();
            }

            DashboardChanged(true);
        }

        /// <summary>
        /// Backs the "WidgetList" ribbon combo box; AddWidgetEnabled depends on it being non-null.
        /// </summary>
        [PsrRibbonItem("GroupAddWidget", "WidgetList", "", 1, false, ItemType = RibbonItemType.CustomEdit, UseCommandManager = true, EditWidth = 180)]
        public WidgetType? SelectedWidgetType
        {
            get => _selectedWidgetType;
            set
            {
                _selectedWidgetType = value;
                RaisePropertyChanged(() => SelectedWidgetType);
            }
        }
        
        #endregion

        #region Reset

        /// <summary>
        /// Deletes the user's stored option and restores the default layout. Errors from Load or
        /// the restore are shown as a message.
        /// </summary>
        [PsrRibbonItem("GroupActions", "Reset", "ImageResetCombi", 0, false, UseCommandManager = true)]
        public void Reset()
        {
            if (DockLayoutManager == null)
            {
                PsrTrace.ReportMessage(null, $"DahboardViewModel->{nameof(Reset)}: The {nameof(DockLayoutManager)} is null!", EscalationLevels.ErrorMessage, PsrTraceCategories.WpfAndUi);
                return;
            }

            try
            {
                var layout = Load(true);
                if (layout==null)
                {
                    return;
                }
                var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(layout));
                DockLayoutManager.RestoreLayoutFromStream(stream);
            }

            catch (Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }
        #endregion

        #region CreateDashboardTemplate

        /// <summary>
        /// Writes the current layout twice: as JSON with widget options to Widgets.txt through
        /// SaveInternal, and as XML to the chosen file. It is enabled only in debug sessions.
        /// </summary>
        [PsrRibbonItem("GroupDebug", "CreateDashboardTemplate", "ImageAddCombi", 0, false, UseCommandManager = true)]
        public void CreateDashboardTemplate()
        {
            if (DockLayoutManager == null)
            {
                PsrTrace.ReportMessage(null, $"DahboardViewModel->{nameof(Discard)}: The {nameof(DockLayoutManager)} is null!", EscalationLevels.ErrorMessage, PsrTraceCategories.WpfAndUi);
                return;
            }

            var stream = new MemoryStream();
            DockLayoutManager.SaveLayoutToStream(stream);
            stream.Seek(0, SeekOrigin.Begin);
            var reader = new StreamReader(stream);
            var layoutString = reader.ReadToEnd();
            // This call runs SaveInternal, which also flips the read-only mode and marks the
            // dashboard saved.
            var file = GetDashboardTemplateFileDirectory(layoutString);
            if (file == null)
            {
                return;
            }

            DockLayoutManager.SaveLayoutToXml(file);
        }


        #endregion

        #region CanExecute

        /// <summary>
        /// Each Enabled method returns true or null and never false, except AddWidgetEnabled.
        /// Read-only mode enables Edit and Close, while edit mode enables Save, Discard, Reset and
        /// the widget selection.
        /// </summary>
        public bool? SaveEnabled()
        {
            return !IsReadOnly && DockLayoutManager != null ? (bool?)true : null;
        }

        public bool? EditEnabled()
        {
            return IsReadOnly ? (bool?)true : null;
        }

        public bool? CloseEnabled()
        {
            return IsReadOnly ? (bool?)true : null;
        }

        public bool? DiscardEnabled()
        {
            return IsReadOnly ? null : (bool?)true;
        }

        public bool? AddWidgetEnabled()
        {
            // In edit mode this returns false when no widget kind is selected, and true otherwise.
            return IsReadOnly ? null : (bool?)(SelectedWidgetType != null);
        }

        public bool? SelectedWidgetTypeEnabled()
        {
            return IsReadOnly ? null : (bool?)true;
        }

        public bool? ResetEnabled()
        {
            return IsReadOnly ? null : (bool?)true;
        }

        public bool? CreateDashboardTemplateEnabled()
        {
            // Enabled only when the current session has debug mode set.
            return CurrentSession.Debug ? (bool?)true : null;
        }
        #endregion
        #endregion

        #region Commands

        #region LoadedCommand

        /// <summary>
        /// Created on first access and then reused, so the view always binds to the same command
        /// instance.
        /// </summary>
        public PsrDelegateCommand<DockLayoutManager> LoadedCommand => 
            _loadedCommand ?? (_loadedCommand = new PsrDelegateCommand<DockLayoutManager>(Loaded));

        #endregion
        #endregion

        #region IDispose
        /// <summary>
        /// Only detaches the collection handler, so later list changes no longer query the widget
        /// limit.
        /// </summary>
        public override void Dispose()
        {
            WidgetHelperList.CollectionChanged -= WidgetHelperListOnCollectionChanged;
        }
        #endregion
    }
}
