/*
 * Keeps a grid's layout stored per grid key and restores it, re-reading it from a session-bound
 * cache when the grid loads, its items source changes or it raises ReloadLayout. Column property
 * changes, column collection changes, filter changes, group row expand/collapse and group panel
 * toggles all go through ProcessLayoutChanging, which queues at most one save on the dispatcher at
 * a time. SaveGrid serializes the layout to a string under a key built from GridOptionGuid, and
 * LoadGrid turns that string back into UTF-8 bytes for RestoreLayoutByStream. No layout is written
 * until the grid has raised Loaded once, and nothing is loaded or saved while the grid is not
 * visible or no key is set.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using AlleRo;
using PsrClientLayer;
using PsrClientLayer.Utils;
using BridaTix.Controls;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Behavior zum Zwischenspeichern des GridLayouts.
    /// </summary>
    public class GridLayoutSavingBehavior : PsrBehavior<JalrotorGridControl>
    {
        /// <summary>
        /// Setting this property is the only path that builds the settings key; a grid whose
        /// GridOptionGuid is never set is never loaded or saved.
        /// </summary>
        public static readonly DependencyProperty GridOptionGuidProperty = DependencyProperty.Register("GridOptionGuid", typeof(string),
            typeof(GridLayoutSavingBehavior), new UIPropertyMetadata(null, GridOptionGuidChanged));

        public GridLayoutSavingBehavior()
        {
            _isLoaded = false;
            // Takes the cache for the current session id; LoadGrid fetches it again, so a session
            // id read at load time wins for later saves.
            _gridOptionsCache = GridOptionsCache.GetInstance(App.Client.SessionId);
        }

        private JalrotorGridControl Grid
        {
            get { return AssociatedObject; }
        }

        /// <summary>
        /// Prefix of the settings key used for storing the grid layout.
        /// </summary>
        private const string GridOptionSettingsNamePrefix = "GridControlSettings_";
        /// <summary>
        /// Cache holding layouts as strings keyed by the settings name.
        /// </summary>
        private GridOptionsCache _gridOptionsCache;
        /// <summary>
        /// True while a save is queued on the dispatcher; later change notifications are dropped
        /// until it runs.
        /// </summary>
        private bool _isLocked;
        /// <summary>
        /// Stays false until the first Loaded event, so changes raised while the grid is being
        /// built do not trigger a save.
        /// </summary>
        private bool _isLoaded;
        private string _gridOptionSettingsName;
        /// <summary>
        /// Group panel visibility as last seen, compared on every LayoutUpdated to detect a toggle.
        /// </summary>
        private bool _isGroupPanelVisible;
        /// <summary>
        /// Captured at Loaded; null when the view is not a GridViewBase, in which case the group
        /// panel counts as hidden.
        /// </summary>
        private GridViewBase _gridViewBase;

        private static void GridOptionGuidChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridLayoutSavingBehavior)d).UpdateGridOptionSettingsName();
        }

        /// <summary>
        /// Gets or sets the GridOptionGuid for corresponding settings information.
        /// </summary>
        public string GridOptionGuid
        {
            get { return (string)GetValue(GridOptionGuidProperty); }
            set { SetValue(GridOptionGuidProperty, value); }
        }

        /// <summary>
        /// Prepends the settings prefix.
        /// </summary>
        private void UpdateGridOptionSettingsName()
        {
            // A null or whitespace Guid leaves any earlier key in place, e.g. "abc" gives
            // "GridControlSettings_abc" and a later null keeps that key.
            if (!string.IsNullOrWhiteSpace(GridOptionGuid))
            {
                _gridOptionSettingsName = GridOptionSettingsNamePrefix + GridOptionGuid;
            }
        }

        /// <summary>
        /// Loads the grid with the current existing settings.
        /// </summary>
        private async void LoadGrid()
        {
            // Wenn das Grid nicht sichtbar ist, brauchen wir auch nichts laden
            if (Grid.Visibility != Visibility.Visible)
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(_gridOptionSettingsName))
            {
                return;
            }

            _gridOptionsCache = GridOptionsCache.GetInstance(App.Client.SessionId);

            try
            {
                // The cached value must be a string; any other type, or no entry, yields null and
                // the current layout is left untouched.
                var settings = await AsyncHelper.LoadFuncAsync<byte[]>(() =>
                {
                    string layout = _gridOptionsCache.GetGridLayout(_gridOptionSettingsName) as string;
                    if (layout != null)
                    {
                        return Encoding.UTF8.GetBytes(layout);
                    }

                    return null;
                });

                if (settings == null)
                {
                    return;
                }

                using (MemoryStream stream = new MemoryStream(settings))
                {
                    Grid.RestoreLayoutByStream(stream);
                }
            }
            catch (Exception e)
            {
                // Load errors are reported, not rethrown; the method is async void, so a thrown
                // exception would not reach any caller.
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        /// <summary>
        /// Saves the state of the grid 
        /// </summary>
        private void SaveGrid()
        {
            // Gibt es keine Spalten, lohnt das Speichern nicht
            if (Grid?.Columns == null || Grid.Columns.Count < 1)
            {
                return;
            }

            // Wenn das Grid nicht sichtbar ist, speichern wir auch nichts
            if (Grid.Visibility != Visibility.Visible)
            {
                return;
            }

            if (String.IsNullOrWhiteSpace(_gridOptionSettingsName))
            {
                return;
            }

            try
            {
                // Disposing the reader also closes the memory stream, so the two usings share one
                // stream.
                using (MemoryStream stream = new MemoryStream())
                using (StreamReader reader = new StreamReader(stream))
                {
                    Grid.SaveLayoutToStream(stream);
                    // SaveLayoutToStream leaves the position at the end; without rewinding,
                    // ReadToEnd would return an empty string and that would be stored.
                    stream.Seek(0, SeekOrigin.Begin);
                    string gridOptions = reader.ReadToEnd();

                    // Overwrites any layout previously stored under the same key.
                    _gridOptionsCache.SetGridLayout(_gridOptionSettingsName, gridOptions);
                }
            }
            catch (Exception e)
            {
                ExceptionNotificationHelper.ShowMessage(e, true);
            }
        }

        /// <summary>
        /// Get a value indicating whether the Group Panel is visible.
        /// </summary>
        private bool GetIsGroupPanelVisible()
        {
            // Reads live from the view, so the result reflects the current panel state rather than
            // the cached field.
            return _gridViewBase != null && _gridViewBase.IsGroupPanelVisible;
        }

        private void SubscribeColumns()
        {
            // Watching the collection lets columns added or removed later gain or lose their
            // property subscriptions.
            Grid.Columns.CollectionChanged += ColumnsCollectionChanged;

            foreach (GridColumn column in Grid.Columns)
            {
                SubscribeColumn(column);
            }
        }

        private void UnSubscribeColumns()
        {
            Grid.Columns.CollectionChanged -= ColumnsCollectionChanged;

            foreach (GridColumn column in Grid.Columns)
            {
                UnSubscribeColumn(column);
            }
        }

        private void SubscribeColumn(GridColumn column)
        {
            // Each descriptor hooks one column property; all six handlers end in
            // ProcessLayoutChanging.
            ActualWidthDescriptor.AddValueChanged(column, OnColumnWidthChanged);
            VisibleIndexDescriptor.AddValueChanged(column, OnColumnVisibleIndexChanged);
            GroupIndexDescriptor.AddValueChanged(column, OnColumnGroupIndexChanged);
            VisibleDescriptor.AddValueChanged(column, OnColumnVisibleChanged);
            SortOrderDescriptor.AddValueChanged(column, OnSortOrderChanged);
            SortIndexDescriptor.AddValueChanged(column, OnSortIndexChanged);
        }

        private void UnSubscribeColumn(GridColumn column)
        {
            ActualWidthDescriptor.RemoveValueChanged(column, OnColumnWidthChanged);
            VisibleIndexDescriptor.RemoveValueChanged(column, OnColumnVisibleIndexChanged);
            GroupIndexDescriptor.RemoveValueChanged(column, OnColumnGroupIndexChanged);
            VisibleDescriptor.RemoveValueChanged(column, OnColumnVisibleChanged);
            SortOrderDescriptor.RemoveValueChanged(column, OnSortOrderChanged);
            SortIndexDescriptor.RemoveValueChanged(column, OnSortIndexChanged);
        }

        #region BehaviorBase overrides 

        protected override void OnAttached()
        {
            base.OnAttached();

            Grid.Loaded += GridLoaded;
            Grid.ItemsSourceChanged += Grid_ItemsSourceChanged;
            Grid.GroupRowExpanded += GridGroupRowExpanded;
            Grid.GroupRowCollapsed += GridGroupRowCollapsed;

            if (Grid.Columns == null)
            {
                // When no column collection exists yet, subscribing is deferred to Loaded, when
                // columns are expected to be present.
                Grid.Loaded += OnGridLoaded;
            }
            else
            {
                SubscribeColumns();
            }

            Grid.FilterChanged += OnGridFilterChanged;
            Grid.AutoGeneratedColumns += OnGridColumnsAutoGenerated;
            Grid.LayoutUpdated += Grid_LayoutUpdated;
            Grid.ReloadLayout += OnReloadLayout;
        }

        protected override void OnDetaching()
        {
            Grid.Loaded -= GridLoaded;
            Grid.ItemsSourceChanged -= Grid_ItemsSourceChanged;
            Grid.GroupRowExpanded -= GridGroupRowExpanded;
            Grid.GroupRowCollapsed -= GridGroupRowCollapsed;

            // Removes the collection handler and each column's property handlers so the detached
            // behavior no longer queues saves.
            UnSubscribeColumns();

            Grid.Loaded -= OnGridLoaded;
            Grid.FilterChanged -= OnGridFilterChanged;
            Grid.AutoGeneratedColumns -= OnGridColumnsAutoGenerated;
            Grid.LayoutUpdated -= Grid_LayoutUpdated;
            Grid.ReloadLayout -= OnReloadLayout;

            base.OnDetaching();
        }

        #endregion

        #region Grid event handlers

        // Registers a descriptor for the ActualWidth property
        private static DependencyPropertyDescriptor ActualWidthDescriptor
        {
            get
            {
                // Despite the descriptor's name, it watches the column's actual header width,
                // which changes when a user resizes a column.
                return DependencyPropertyDescriptor.FromProperty(BaseColumn.ActualHeaderWidthProperty,
                    typeof(GridColumn));
            }
        }

        // Registers a descriptor for the VisibleIndex property
        private static DependencyPropertyDescriptor VisibleIndexDescriptor
        {
            get
            {
                return DependencyPropertyDescriptor.FromProperty(BaseColumn.VisibleIndexProperty,
                    typeof(GridColumn));
            }
        }

        // Registers a descriptor for the GroupIndex property
        private static DependencyPropertyDescriptor GroupIndexDescriptor
        {
            get
            {
                return DependencyPropertyDescriptor.FromProperty(GridColumn.GroupIndexProperty,
                    typeof(GridColumn));
            }
        }

        // Registers a descriptor for the Visible property
        private static DependencyPropertyDescriptor VisibleDescriptor
        {
            get
            {
                return DependencyPropertyDescriptor.FromProperty(BaseColumn.VisibleProperty,
                    typeof(GridColumn));
            }
        }

        // Registers a descriptor for the SortOrder property
        private static DependencyPropertyDescriptor SortOrderDescriptor
        {
            get
            {
                return DependencyPropertyDescriptor.FromProperty(ColumnBase.SortOrderProperty,
                    typeof(GridColumn));
            }
        }

        // Registers a descriptor for the SortIndex property
        private static DependencyPropertyDescriptor SortIndexDescriptor
        {
            get
            {
                return DependencyPropertyDescriptor.FromProperty(ColumnBase.SortIndexProperty,
                    typeof(GridColumn));
            }
        }

        private void GridLoaded(object sender, RoutedEventArgs e)
        {
            // Must be set before LoadGrid and before _isLoaded turns true, because LayoutUpdated
            // compares against this view's panel state.
            _gridViewBase = Grid.View as GridViewBase;
            _isGroupPanelVisible = GetIsGroupPanelVisible();

            // LoadGrid returns at its first await, so _isLoaded becomes true before the stored
            // layout has been restored.
            LoadGrid();
            _isLoaded = true;
        }

        private void GridGroupRowExpanded(object sender, RowEventArgs e)
        {
            ProcessLayoutChanging();
        }

        private void GridGroupRowCollapsed(object sender, RowEventArgs e)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of the Group Panel visibility
        private void Grid_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires very often; only a change in group panel visibility after
            // loading leads to a save.
            if (!_isLoaded)
            {
                return;
            }

            bool isGroupPanelVisible = GetIsGroupPanelVisible();
            if (_isGroupPanelVisible == isGroupPanelVisible)
            {
                return;
            }

            ProcessLayoutChanging();
            // Cached only after queueing, so the next LayoutUpdated with the same visibility
            // returns early.
            _isGroupPanelVisible = isGroupPanelVisible;
        }

        // Handles changing of the grid's ItemsSource 
        private void Grid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            LoadGrid();
        }

        // Handles sender specific reloading of Layouts
        private void OnReloadLayout(object sender, EventArgs e)
        {
            LoadGrid();
        }

        // Starts idle routine for layout setting
        private void ProcessLayoutChanging()
        {
            // Coalesces bursts: dragging a column width raises many width changes, but only the
            // first queues a save and the rest return here.
            if (_isLocked)
            {
                return;
            }

            _isLocked = true;
            Dispatcher.BeginInvoke((Action)(() =>
            {
                // Unlocked inside the queued action, so changes arriving after it runs can queue
                // the next save; the save captures the layout as it is then.
                _isLocked = false;
                if (_isLoaded)
                {
                    SaveGrid();
                }
            }));
        }


        // Subscribes columns if they were not available when gridControl was loaded
        private void OnGridLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps columns already hooked in OnAttached from receiving
            // duplicate handlers.
            UnSubscribeColumns();
            SubscribeColumns();
        }

        // Handles AutoGeneratedColumns event
        private void OnGridColumnsAutoGenerated(object sender, RoutedEventArgs e)
        {
            // Queued before resubscribing, so the newly generated column set is saved once the
            // dispatcher runs the action.
            ProcessLayoutChanging();
            UnSubscribeColumns();
            SubscribeColumns();
        }

        // Handles changes in the collection of columns
        private void ColumnsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Removed columns are unhooked first so they stop raising saves.
            if (e.OldItems != null)
            {
                foreach (GridColumn column in e.OldItems)
                {
                    UnSubscribeColumn(column);
                }
            }

            // A reset passes no old or new items, so it neither saves nor changes subscriptions
            // here.
            if (e.NewItems != null || e.OldItems != null)
            {
                ProcessLayoutChanging();
            }

            if (e.NewItems != null)
            {
                foreach (GridColumn column in e.NewItems)
                {
                    SubscribeColumn(column);
                }
            }
        }

        //Handles changes of filter
        private void OnGridFilterChanged(object sender, RoutedEventArgs e)
        {
            ProcessLayoutChanging();
        }

        // Handles change of column width
        private void OnColumnWidthChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of column index
        private void OnColumnVisibleIndexChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of group index
        private void OnColumnGroupIndexChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of column visibility
        private void OnColumnVisibleChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of sort order
        private void OnSortOrderChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        // Handles changing of sort index
        private void OnSortIndexChanged(object sender, EventArgs args)
        {
            ProcessLayoutChanging();
        }

        #endregion
    }
}
