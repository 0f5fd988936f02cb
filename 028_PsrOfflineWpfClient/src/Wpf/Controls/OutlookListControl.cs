/*
 * Shows a DevExpress grid in one of two modes: a single "OutlookTemplate" column when the control
 * is narrow or AlwaysShowOutlookTemplate is set, or the regular columns otherwise. The regular
 * columns' width, sort, grouping, visibility and position are kept in GridOptions and stored in
 * one of three OptionWpfHelper lists chosen by GridOptionField. A new items source clears
 * GridOptions, captures the starting layout once and configures the columns. A resize that crosses
 * the width threshold saves the regular columns before they are hidden and then reconfigures.
 * Unloading saves only while the regular columns are showing.
 */
namespace PsrOfflineWpfClient.Wpf.Controls {
	using DevExpress.Data;
	using DevExpress.Xpf.Grid;
	using TelneNia.BindingObjects;
	using PsrOfflineWpfClient.Wpf.ExceptionHandling;
	using PsrOfflineWpfClient.Wpf.Utils;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows;
	// Has a OutlookTemplate column that must exist in the gridcontrol on load
	public class OutlookListControl : GridControl {
		/// <summary>
		/// Compared with ActualWidth: at a width of 400 the template column is shown, and at 600
		/// the regular columns are shown unless AlwaysShowOutlookTemplate is set.
		/// </summary>
		public const int ColumnTemplateWidth = 480;
		private bool _outlookTemplateVisible;

		public OutlookListControl() : base() {
			ItemsSourceChanged += OnItemsSourceChanged;
			Unloaded += OnUnloaded;
		}

		private void OnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs itemsSourceChangedEventArgs) {
			// Clearing GridOptions makes ConfigureColumns load the stored options again instead of
			// reusing the previous list.
			GridOptions = null;
			SizeChanged += OnSizeChanged;
			CheckOutlookTemplateVisibility();
			// Captured only once, so DefaultLayout keeps the layout from the first items source.
			// ResetColumns falls back to it when no stored options exist.
			if (DefaultLayout == null) {
				var stream = new MemoryStream();
				SaveLayoutToStream(stream);
				// Rewinds the stream so ReadToEnd reads the saved layout from its start.
				stream.Seek(0, SeekOrigin.Begin);
				DefaultLayout = new StreamReader(stream).ReadToEnd();
			}
			ConfigureColumns();
		}

		private void ResetColumns() {
			// StreamReader reads UTF-8 by default, so UTF-8 bytes give the same layout text back.
			var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(DefaultLayout));
			stream.Seek(0, SeekOrigin.Begin);
			RestoreLayoutFromStream(stream);
		}

		public bool OutlookTemplateVisible {
			get {
				return _outlookTemplateVisible;
			}

			set {
				_outlookTemplateVisible = value;
				RaisePropertyChanged("OutlookTemplateVisible");
			}
		}

		public string GridOptionField {
			get;
			set;
		}

		// Is always the initial value after loading the columnsource
		private string DefaultLayout {
			get;
			set;
		}

		// Grid columns loaded from options
		public List<GridColumnOptions> GridOptions {
			get;
			set;
		}

		// Show OutlookTemplate always visible
		public bool AlwaysShowOutlookTemplate {
			get;
			set;
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs) {
			// While the template is showing, every regular column is hidden, so saving then would
			// store all of them as invisible.
			if (!OutlookTemplateVisible) {
				SaveGrid(); ;
			}
		}

		// If a user resizes the windows the visibility of the OutlookTemplate changes
		private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs) {
			var oldVisibility = OutlookTemplateVisible;
			CheckOutlookTemplateVisibility();
			var visibilityChanged = OutlookTemplateVisible != oldVisibility;
			if (!visibilityChanged) {
				return;
			}

			// Saving happens before ConfigureColumns hides the regular columns, so their current
			// state is kept. Switching back restores that state from GridOptions.
			if (OutlookTemplateVisible) {
				SaveGrid();
			}

			ConfigureColumns();
		}

		public void CheckOutlookTemplateVisibility() {
			OutlookTemplateVisible = AlwaysShowOutlookTemplate || ActualWidth < ColumnTemplateWidth;
		}

		public void ConfigureColumns() {
			// LoadGrid leaves GridOptions null when GridOptionField matches none of the three
			// names or the stored list is null. In that case the default layout is restored.
			if (GridOptions == null) {
				LoadGrid();
			}
			if (GridOptions == null) {
				ResetColumns();
			}
			foreach (var gridColumn in Columns) {
				// Ist das die Outlook-Spalte?
				if (gridColumn.Name == "OutlookTemplate") {
					// Each regular column gets its stored width, sort and position in either mode.
					// Only visibility depends on the mode.
					gridColumn.Visible = OutlookTemplateVisible;
				} else {
					if (OutlookTemplateVisible) {
						// OutlookTemplate ist sichtbar => alle Spalten ausblenden
						if (!SetColumnOptions(gridColumn.FieldName, false)) {
							// Die Spalte Sichtbarkeit war nicht im Cache enthalten, trotzdem ausblenden
							gridColumn.Visible = false;
						}
					} else {
						// OutlookTemplate ist nicht sichtbar => alle Spalten ausblenden, bis auf die im Cache sichtbaren Spalten
						if (!SetColumnOptions(gridColumn.FieldName, true)) {
							// Die Spalte ist neu => Spalte einblenden, die neue Sichtbarkeit wird beim Schließen gespeichert
							gridColumn.Visible = true;
						}
					}
				}
			}
			var table = View as TableView;
			if (table == null) {
				return;
			}
			// In template mode the group panel and headers are hidden, and AutoWidth lets the
			// single column fill the width.
			table.ShowGroupPanel = !OutlookTemplateVisible;
			table.ShowColumnHeaders = !OutlookTemplateVisible;
			table.AutoWidth = OutlookTemplateVisible;
		}

		public void SaveGrid() {
			if (Columns == null) {
				return;
			}
			// GetOptionForName returns null for columns without a field name; those are skipped.
			foreach (var colOptions in Columns.Where(col => col.Name != "OutlookTemplate").Select(col => GetOptionForName(col.FieldName)).Where(o => o != null)) {
				AddOption(colOptions);
			}
			// Stays null only if no option was loaded and no column produced one.
			if (GridOptions != null)
			{
				// Unique cachename by control
				try {
					// Any other GridOptionField value leaves the options unsaved.
					if (GridOptionField == "PasswordListGridColumns") {
						OptionWpfHelper.PasswordListGridColumns = GridOptions;
					} else if (GridOptionField == "DocumentListGridColumns") {
						OptionWpfHelper.DocumentListGridColumns = GridOptions;
					} else if (GridOptionField == "ApplicationsListGridColumns") {
						OptionWpfHelper.ApplicationsListGridColumns = GridOptions;
					}
				} catch (Exception ex) {
					// Dienste sind im Regelfall nicht erreichbar und wir sind in einem Unload, da
					// hilft keine BusinessLayerException und es wird auch nichts zurückgegeben
					ExceptionNotificationHelper.ShowMessage(ex);
				}
			}
		}

		public List<GridColumnOptions> LoadGrid() {
			if (GridOptionField == "PasswordListGridColumns") {
				GridOptions = OptionWpfHelper.PasswordListGridColumns;
			} else if (GridOptionField == "DocumentListGridColumns") {
				GridOptions = OptionWpfHelper.DocumentListGridColumns;
			} else if (GridOptionField == "ApplicationsListGridColumns") {
				GridOptions = OptionWpfHelper.ApplicationsListGridColumns;
			}
			return GridOptions;
		}

		private void AddOption(GridColumnOptions option) {
			if (GridOptions == null) {
				GridOptions = new List<GridColumnOptions>();
			}
			// Matching by FieldName keeps at most one entry per field. A later save replaces the
			// entry instead of adding another.
			var index = GridOptions.FindIndex(o => o.FieldName == option.FieldName);
			if (index == -1) {
				GridOptions.Add(option);
			} else {
				GridOptions[index] = option;
			}
		}

		private GridColumnOptions GetOptionForName(string fieldName) {
			// An empty or whitespace field name matches no column, so such columns produce no
			// option.
			var column = Columns.FirstOrDefault(col => !string.IsNullOrWhiteSpace(fieldName) && (col.FieldName == fieldName) && (col.Name != "OutlookTemplate"));
			if (column == null) {
				return null;
			}

			var gridOptions = new GridColumnOptions() {
				FieldName = fieldName,
				FieldWidth = column.ActualWidth,
				GroupIndex = column.GroupIndex,
				SortIndex = column.SortIndex,
				SortAsc =
					column.SortOrder == ColumnSortOrder.Ascending
					? true
					: column.SortOrder == ColumnSortOrder.Descending ? false : null,
				IsVisible = column.Visible,
				Position = column.VisibleIndex,
			};
			return gridOptions;
		}

		private bool SetColumnOptions(string fieldName, bool setVisibility) {
			if (GridOptions == null) {
				LoadGrid();
			}
			// The null-conditional guards the case where LoadGrid found nothing to load.
			var columnoptions = GridOptions?.FirstOrDefault(col => col.FieldName == fieldName);
			if (columnoptions == null) {
				return false;
			}

			// A false return makes ConfigureColumns set the column's visibility directly.
			var column = Columns.FirstOrDefault(col => (col.FieldName == fieldName) && (col.Name != "OutlookTemplate"));
			if (column == null) {
				return false;
			};
			var sortOrder = ColumnSortOrder.None;
			if (columnoptions.SortAsc.HasValue) {
				sortOrder = (bool)columnoptions.SortAsc ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending;
			}
			// When setVisibility is false, even columns saved as visible are hidden. When it is
			// true, only the columns saved as visible are shown.
			column.Visible = setVisibility && columnoptions.IsVisible;
			column.VisibleIndex = columnoptions.Position;
			column.Width = columnoptions.FieldWidth;
			column.GroupIndex = columnoptions.GroupIndex;
			column.SortIndex = columnoptions.SortIndex;
			column.SortOrder = sortOrder;

			return true;
		}
	}
}
