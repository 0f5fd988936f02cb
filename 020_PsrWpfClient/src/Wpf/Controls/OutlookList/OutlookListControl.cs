/*
 * A DevExpress grid that switches between its normal columns and a single compact template column
 * depending on its width, and keeps each column's layout in a cache tied to the client session. On
 * Loaded it snapshots the initial layout as a fallback, decides the mode and calls
 * ConfigureColumns, which loads stored column options through LoadGrid and applies them. Crossing
 * the width threshold into template mode, or unloading while in column mode, captures the live
 * column state into GridOptions and writes it to the cache via UpdateGridOption. GridOptionField
 * picks the cache key and must be null or one of the recognised names.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Grid;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Utils;
using PsrWpfClient;
using PsrWpfClient.ExceptionHandling;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;

namespace PsrWpfClient.Wpf.Controls.OutlookList
{
    public class OutlookListControl : GridControl
    {
        #region Constants

        /// <summary>
        /// Width threshold in device-independent units: below it the template column replaces the
        /// ordinary columns, while a width of exactly 480 still counts as column mode.
        /// </summary>
        public const int ColumnTemplateWidth = 480;

        #endregion // Constants

        #region Private Fields

        private readonly GridOptionsCache _gridOptionsCache;
        private bool _outlookTemplateVisible;

        #endregion // Private Fields

        #region Contructors

        public OutlookListControl()
        {
            Loaded += olcOnLoaded;
            Unloaded += olcOnUnloaded;
            // The cache is obtained with the current client session id at construction time, so
            // App.Client must already be set when the control is created.
            _gridOptionsCache =
                GridOptionsCache.GetInstance(App.Client.SessionId);
        }

        #endregion

        #region Public Fields

        #region bool AlwaysShowOutlookTemplate

        /// <summary>
        /// Defaults to false; when true, OutlookTemplateVisibleForWidth reports true at any width.
        /// </summary>
        public static readonly DependencyProperty AlwaysShowOutlookTemplateProperty =
            DependencyProperty.Register(nameof(AlwaysShowOutlookTemplate),
            typeof(bool), typeof(OutlookListControl), new PropertyMetadata(false));

        /// <summary>
        /// Zeigt immer auch das Template. Unabhängig davon wie viele Spalten sichtbar sind
        /// </summary>
        public bool AlwaysShowOutlookTemplate
        {
            get => (bool)GetValue(AlwaysShowOutlookTemplateProperty);
            set => SetValue(AlwaysShowOutlookTemplateProperty, value);
        }

        #endregion // bool AlwaysShowOutlookTemplate

        #region bool OutlookTemplateVisible

        public bool OutlookTemplateVisible
        {
            get => _outlookTemplateVisible;
            set
            {
                // The block runs only when Set reports a change; switching to true removes the
                // filter, sorting and grouping, while switching back to false leaves them as they
                // are.
                if (SetPropertyHelper.Set(ref _outlookTemplateVisible, value,
                    () => RaisePropertyChanged(nameof(OutlookTemplateVisible))))
                {
                    if (_outlookTemplateVisible)
                    {
                        FilterCriteria = null;
                        ClearSorting();
                        ClearGrouping();
                    }
                }
            }
        }

        #endregion // bool OutlookTemplateVisible

        #region OptionField

        /// <summary>
        /// Specifies in which field the information is stored.
        /// </summary>
        public string GridOptionField
        {
            // Cache key for this grid's layout. Null disables loading and saving; any value other
            // than the names handled in LoadGrid and UpdateGridOption makes them throw
            // ArgumentOutOfRangeException.
            get;
            set;
        }
        #endregion // OptionField

        #region DefaultLayout

        /// <summary>
        /// The default layout of the grid.
        /// </summary>
        private string DefaultLayout
        {
            // Serialized layout text captured on the first Loaded; ResetColumns restores it when
            // no stored options exist.
            get;
            set;
        }
        #endregion // DefaultLayout

        #region GridOptions

        /// <summary>
        /// Per-column options matched by FieldName. Null means not loaded yet: Loaded clears it so
        /// ConfigureColumns reads the cache again, and AddOption creates it on demand.
        /// </summary>
        public List<GridColumnOptions> GridOptions
        {
            get;
            set;
        }

        #endregion // GridOptions

        #endregion // Fields

        #region Private Methods

        private void olcOnLoaded(object sender, RoutedEventArgs e)
        {
            // Forces a fresh read from the cache on every load, discarding options kept from an
            // earlier load.
            GridOptions = null;
            SizeChanged += OnSizeChanged;

            CheckOutlookTemplateVisibility();

            // Only the first load takes the snapshot, so later loads keep the original definition
            // rather than whatever the user has changed since.
            if (DefaultLayout == null)
            {
                // The saved layout is read back as text after rewinding, because writing leaves
                // the stream position at the end.
                var stream = new MemoryStream();
                SaveLayoutToStream(stream);
                stream.Seek(0, SeekOrigin.Begin);
                using (var reader = new StreamReader(stream))
                {
                    var text = reader.ReadToEnd();
                    DefaultLayout = text;
                }
            }

            // Runs after the mode is decided, since ConfigureColumns reads OutlookTemplateVisible
            // to hide or show columns.
            ConfigureColumns();
        }

        private void olcOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // In template mode the ordinary columns are hidden and sorting is cleared, so saving
            // then would overwrite the stored layout with that reduced state.
            if (!OutlookTemplateVisible)
            {
                UpdateGridOption();
            }
        }

        /// <summary>
        /// This method resets the columns to
        /// their default layout.
        /// </summary>
        private void ResetColumns()
        {
            // Relies on DefaultLayout having been written during Loaded; the layout serializes as
            // XML text, which is why it round-trips through a UTF-8 string.
            var stream =
                new MemoryStream(
                System.Text.Encoding.UTF8.GetBytes(DefaultLayout));
            stream.Seek(0, SeekOrigin.Begin);
            RestoreLayoutFromStream(stream);
        }

        /// <summary>
        /// Handles the size changed event.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // Reacts only when the width crosses the threshold. Example: shrinking from 600 to 400
            // with AlwaysShowOutlookTemplate false moves before=false to after=true, so the
            // current columns are saved first and then template mode is entered; growing back from
            // 400 to 600 skips the save and restores the columns from GridOptions.
            var visibilityBefore = OutlookTemplateVisible;
            var visibilityAfter = OutlookTemplateVisibleForWidth;
            var visiblityChanged = !(visibilityAfter == visibilityBefore);
            if (!visiblityChanged)
            {
                return;
            }

            // Saving must happen before CheckOutlookTemplateVisibility, because switching to
            // template mode clears sorting and grouping and ConfigureColumns then hides the
            // columns.
            if (visibilityAfter)
            {
                UpdateGridOption();
            }

            CheckOutlookTemplateVisibility();
            ConfigureColumns();
        }

        /// <summary>
        /// Compares the actual width with a given default and decides if the OutlookTemplate is visible or not.
        /// </summary>
        public void CheckOutlookTemplateVisibility()
        {
            OutlookTemplateVisible = OutlookTemplateVisibleForWidth;
        }

        /// <summary>
        /// True when forced by AlwaysShowOutlookTemplate or when the rendered width is strictly
        /// less than ColumnTemplateWidth.
        /// </summary>
        private bool OutlookTemplateVisibleForWidth => AlwaysShowOutlookTemplate
                                                       || ActualWidth < ColumnTemplateWidth;

        /// <summary>
        /// Deserialize only filter with content
        /// DevExpress raises an Exception because of serialization the ColumnChooserState
        /// </summary>
        protected override bool OnDeserializeAllowProperty(AllowPropertyEventArgs e)
        {
            // Every other property falls through to the default decision of the base grid.
            if (e.Property.Name == "ColumnChooserState")
            {
                return false;
            }

            return base.OnDeserializeAllowProperty(e);
        }

        /// <summary>
        /// Visibility of the Column of our Application
        /// </summary>
        public async void ConfigureColumns()
        {
            try
            {
                // The cache is read only when no options are held; options already in memory take
                // priority.
                if (GridOptions == null)
                {
                    var columns =
                        await AsyncHelper.LoadFuncAsync(LoadGrid);
                    // GridOptions can be filled by AddOption while the load is awaited; in that
                    // case the newer in-memory options win and the loaded list is dropped.
                    if (GridOptions == null)
                    {
                        GridOptions = columns;
                    }
                }

                // Null after loading means no key was set, or the cache gave back null or a value
                // that is not a List<GridColumnOptions>; the snapshot from Loaded is restored
                // instead.
                if (GridOptions == null)
                {
                    ResetColumns();
                }
            }
            catch (Exception exception)
            {
                // Errors are reported to the user, and the column pass below still runs with
                // whatever GridOptions holds.
                ExceptionNotificationHelper.ShowMessage(exception, true);
            }

            // Columns with a stored option get it applied through SetColumnOptions; columns
            // without one are just hidden in template mode or shown in column mode.
            foreach (var column in Columns)
            {
                if (column.Name == "OutlookTemplate")
                {
                    column.Visible = OutlookTemplateVisible;
                }
                else
                {
                    // In template mode stored widths, positions and sorting are still applied, but
                    // setVisibility=false keeps every ordinary column hidden.
                    if (OutlookTemplateVisible)
                    {
                        if (!SetColumnOptions(column.FieldName, false))
                        {
                            column.Visible = false;
                        }
                    }
                    else
                    {
                        if (!SetColumnOptions(column.FieldName, true))
                        {
                            column.Visible = true;
                        }
                    }
                }
            }

						// Template mode hides the group panel and column headers and lets columns
						// auto-fit the width; column mode reverses all three.
						if (View is TableView grid)
            {
                grid.ShowGroupPanel = !OutlookTemplateVisible;
                grid.ShowColumnHeaders = !OutlookTemplateVisible;
                grid.AutoWidth = OutlookTemplateVisible;
            }
        }

        /// <summary>
        /// Update the grid options.
        /// </summary>
		public void UpdateGridOption()
        {
            if (Columns == null)
            {
                return;
            }

						// Snapshots each ordinary column into GridOptions, replacing any entry
						// with the same FieldName; the template column is never stored.
						foreach (GridColumn column in Columns.Where(col => col.Name != "OutlookTemplate"))
            {
                AddOption(GetOptionForName(column.FieldName));
            }

            // GridOptions stays null here only when there is no ordinary column and nothing was
            // loaded, since AddOption creates the list on its first call.
            if (GridOptions == null)
            {
                return;
            }
						else
            {
                // A copy is handed to the cache, so later AddOption calls on GridOptions do not
                // change the list passed to it.
                var gridColumnOptions = GridOptions.ToList();

                try
                {
                    // Each case passes the same name it matched, so the switch only admits known
                    // keys; null saves nothing, and an unknown key throws into the catch below,
                    // which shows it to the user.
                    switch (GridOptionField)
                    {
                        case null:
                            break;
                        case "PasswordListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "PasswordListGridColumns",
                                gridColumnOptions);
                            break;
                        case "DocumentListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "DocumentListGridColumns",
                                gridColumnOptions);
                            break;
                        case "ApplicationsListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "ApplicationsListGridColumns",
                                gridColumnOptions);
                            break;
                        case "FormularListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "FormularListGridColumns",
                                gridColumnOptions);
                            break;
                        case "RoleListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "RoleListGridColumns",
                                gridColumnOptions);
                            break;
                        case "NotificationListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "NotificationListGridColumns",
                                gridColumnOptions);
                            break;
                        case "PasswordResetGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "PasswordResetGridColumns",
                                gridColumnOptions);
                            break;
                        case "ForwardingRuleListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "ForwardingRuleListGridColumns",
                                gridColumnOptions);
                            break;
                        case "ActiveDirectoryProfileListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "ActiveDirectoryProfileListGridColumns",
                                gridColumnOptions);
                            break;
                        case "QueryConfigListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "QueryConfigListGridColumns",
                                gridColumnOptions);
                            break;
                        case "SystemTaskListGridColumns":
                            _gridOptionsCache.SetGridLayout(
                                "SystemTaskListGridColumns",
                                gridColumnOptions);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException(GridOptionField);
                    }
                }
                catch (Exception exception)
                {
                    ExceptionNotificationHelper.ShowMessage(exception, true);
                }
            }
        }

        /// <summary>
        /// Returns the cached layout for GridOptionField, or null for a null key. The as-cast
        /// yields null for a null result or a value of another type, which ConfigureColumns treats
        /// as no stored layout.
        /// </summary>
        public List<GridColumnOptions> LoadGrid()
        {
            switch (GridOptionField)
            {
                case null:

                    return null;
                case "PasswordListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "PasswordListGridColumns") as
                        List<GridColumnOptions>;
                case "DocumentListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "DocumentListGridColumns") as
                        List<GridColumnOptions>;
                case "ApplicationsListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "ApplicationsListGridColumns") as
                        List<GridColumnOptions>;
                case "FormularListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "FormularListGridColumns") as
                        List<GridColumnOptions>;
                case "RoleListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "RoleListGridColumns") as
                        List<GridColumnOptions>;
                case "NotificationListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "NotificationListGridColumns") as
                        List<GridColumnOptions>;
                case "PasswordResetGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "PasswordResetGridColumns") as
                        List<GridColumnOptions>;
                case "ForwardingRuleListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "ForwardingRuleListGridColumns") as
                        List<GridColumnOptions>;
                case "ActiveDirectoryProfileListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "ActiveDirectoryProfileListGridColumns") as
                        List<GridColumnOptions>;
                case "QueryConfigListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "QueryConfigListGridColumns") as
                        List<GridColumnOptions>;
                case "SystemTaskListGridColumns":

                    return
                        _gridOptionsCache.GetGridLayout(
                            "SystemTaskListGridColumns") as
                        List<GridColumnOptions>;
                // Unknown keys throw ArgumentOutOfRangeException with the key as its parameter
                // name.
                default:
                    throw new ArgumentOutOfRangeException(GridOptionField);
            }
        }

        /// <summary>
        /// Inserts or replaces an option by FieldName, and a replaced entry keeps its list
        /// position. The list is created even when option is null, which happens for columns
        /// GetOptionForName cannot match.
        /// </summary>
        private void AddOption(GridColumnOptions option)
        {
            if (GridOptions == null)
            {
                GridOptions = new List<GridColumnOptions>();
            }

            if (option == null)
            {
                return;
            }

            var storedIndex = GridOptions.FindIndex(
                o => o.FieldName == option.FieldName);

            if (storedIndex == -1)
            {
                GridOptions.Add(option);
            }
						else
            {
                GridOptions[storedIndex] = option;
            }
        }

        private GridColumnOptions GetOptionForName(string fieldName)
        {
						// Returns null for a blank field name, and skips the template column even
						// if it shares the field name.
						var column = Columns.FirstOrDefault(col => 
                !String.IsNullOrWhiteSpace(fieldName) && col.FieldName == fieldName
                && col.Name != "OutlookTemplate");

            if (column == null)
            {
                return null;
            }

            // Width is taken from ActualWidth, the rendered size. SortAsc is tri-state: Ascending
            // gives true, Descending false, and no sort order null.
            var option = new GridColumnOptions
            {
                FieldName = fieldName,
                FieldWidth = column.ActualWidth,
                GroupIndex = column.GroupIndex,
                SortIndex = column.SortIndex,
                IsVisible = column.Visible,
                Position = column.VisibleIndex,
                SortAsc = column.SortOrder == DevExpress.Data.ColumnSortOrder.Ascending
                    ? true
                    : column.SortOrder == DevExpress.Data.ColumnSortOrder.Descending
                        ? (bool?)false
                        : null
            };

            return option;
        }

        /// <summary>
        /// Applies the stored option for fieldName to its column and returns true; returns false
        /// when there is no stored option or no matching ordinary column, leaving the caller to set
        /// visibility itself.
        /// </summary>
        private bool SetColumnOptions(string fieldName, bool setVisibility)
        {
            var attribute =
                GridOptions?.FirstOrDefault(col =>
                    col.FieldName == fieldName);

            if (attribute == null)
            {
                return false;
            }

						var column = Columns.FirstOrDefault(col => col.FieldName == fieldName
                && col.Name != "OutlookTemplate");

          if (column == null)
          {
            return false;
          }

          var order = DevExpress.Data.ColumnSortOrder.None;

          // Inverse of the mapping in GetOptionForName: true becomes Ascending, false Descending,
          // and null leaves ColumnSortOrder.None.
          if (attribute.SortAsc.HasValue)
          {
              order = attribute.SortAsc.Value
                ? DevExpress.Data.ColumnSortOrder.Ascending
                : DevExpress.Data.ColumnSortOrder.Descending;
          }

          // A column is shown only if the caller allows it and it was stored as visible, so in
          // template mode every stored column ends up hidden.
          column.Visible = setVisibility && attribute.IsVisible;
          column.VisibleIndex = attribute.Position;
          column.Width = attribute.FieldWidth;
          column.GroupIndex = attribute.GroupIndex;
          column.SortIndex = attribute.SortIndex;
          column.SortOrder = order;

          return true;
        }

        #endregion // Private Methods
    }
}
