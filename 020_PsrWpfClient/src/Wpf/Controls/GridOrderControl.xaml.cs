/*
 * A WPF control that shows and changes how an OutlookListControl is grouped, with a label naming
 * the grouped column, a context menu for choosing a grouping column or none, and a button that
 * flips the sort direction. Setting OutlookList subscribes to the list's ItemsSourceChanged event.
 * Each items-source change rebuilds the menu, subscribes to EndGrouping and refreshes the display
 * through SetSelection. Menu clicks and the sort button go through Group, which regroups the list,
 * copies the choice into OutlookList.GridOptions and updates the checks, label and image. Header
 * text links menu items, the label and the columns.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;

using PsrClientLayer.BindingObjects;
using AlleLio.Language;
using PsrWpfClient.Wpf.Controls.OutlookList;

using Image = System.Windows.Controls.Image;

namespace PsrWpfClient.Wpf.Controls
{
	/// <summary>
	/// Interaktionslogik für GridOrderControl.xaml
	/// </summary>
	public partial class GridOrderControl
	{
		private const string ImageAscending = "ImageArrowUpMulti";
		private const string ImageDescending = "ImageArrowDownMulti";

		public static readonly DependencyProperty OutlookListProperty = DependencyProperty.Register(
															"OutlookList",
															typeof(OutlookListControl),
															typeof(GridOrderControl),
															new PropertyMetadata(GridControlPropertyChanged));

		public GridOrderControl()
		{
			this.InitializeComponent();
			// Lets bindings in this control's XAML resolve against its own properties.
			this.DataContext = this;
		}

		public ContextMenu GroupingContextMenu { get; set; }

        public OutlookListControl OutlookList
		{
			get => (OutlookListControl)GetValue(OutlookListProperty);
            set => SetValue(OutlookListProperty, value);
		}

		private static void GridControlPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var orderControl = (GridOrderControl)d;

			orderControl.GridControlChanged();
		}

		/// <summary>
		/// Only subscribes here; the menu and label are built later, when the list's items source
		/// changes.
		/// </summary>
		public void GridControlChanged()
		{
			if (OutlookList == null)
				return;

			OutlookList.ItemsSourceChanged += GridControlOnItemsSourceChanged;
		}

		private void GridControlOnItemsSourceChanged(object sender, ItemsSourceChangedEventArgs itemsSourceChangedEventArgs)
		{
			this.CreateGroupingContextMenu();
			// This runs on every items-source change, so each change adds one more EndGrouping
			// subscription; SetSelection yields the same state however often it runs.
			this.OutlookList.EndGrouping += GridControlOnEndGrouping;
			this.SetGroupingColumn();
		}

		private void GridControlOnEndGrouping(object sender, RoutedEventArgs e)
		{
			this.SetGroupingColumn();
		}

		private void CreateGroupingContextMenu()
		{
			// Replaces any earlier menu. A column gets an item only if its header is a non-empty
			// string and neither grouping nor sorting is explicitly disabled for it.
			this.GroupingContextMenu = new ContextMenu();

			var noGroupingItem = new MenuItem() {Header = PasswordListViewResource.NoGrouping};

			noGroupingItem.Click += (s, e) =>
			{
				// Setting GroupIndex to -1 ungroups every column before the grid options and the
				// display are reset.
				foreach (var column in OutlookList.Columns)
					column.GroupIndex = -1;

				this.ConfigureGridOption(string.Empty, -1, -1, false);

				SetSelection();
			};

			GroupingContextMenu.Items.Add(noGroupingItem);

			foreach (var column in OutlookList.Columns)
			{
				if (!string.IsNullOrEmpty(column.Header as string) && column.AllowGrouping != DefaultBoolean.False && column.AllowSorting != DefaultBoolean.False)
				{
					var item = new MenuItem();
					item.Click += this.GroupingMenuItemClick;
					item.Header = (string)column.Header;
					item.IsChecked = false;

					GroupingContextMenu.Items.Add(item);
				}
			}
		}

		private void Group(GridColumn column, ColumnSortOrder order)
		{
			if (column == null)
				return;

			// Grouping is applied first, so the GroupIndex and SortIndex read on the next lines
			// are the values after regrouping.
			this.OutlookList.GroupBy(column, order, false);
			this.SetImage(order == ColumnSortOrder.Ascending);
			this.ConfigureGridOption(column.FieldName, column.GroupIndex, column.SortIndex, order == ColumnSortOrder.Ascending);

			SetSelection();
			column.SortOrder = order;
		}

		private void GroupingMenuItemClick(object sender, RoutedEventArgs e)
		{
			if (!(e.OriginalSource is MenuItem menuItem))
				return;

			// The clicked item is matched to its column by header equality, the same header the
			// menu item was created from.
			var column = this.OutlookList.Columns.FirstOrDefault(c => c.Header != null && c.Header.Equals(menuItem.Header));

			if (column == null)
				return;

			// Keeps the column's current direction: Ascending stays Ascending, and any other
			// order, including None, becomes Descending.
			this.Group(column, column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Ascending : ColumnSortOrder.Descending);
		}

		private void SetSelection()
		{
			// With no grouped column, the sort button is hidden, the label reads the no-grouping
			// text, and only the no-grouping item is checked.
			if (!OutlookList.Columns.Any(g => g.IsGrouped))
			{
				SortButton.Visibility = Visibility.Collapsed;
				this.GroupControl.Text = PasswordListViewResource.NoGrouping;

				foreach (var item in GroupingContextMenu.Items)
				{
					if (item is MenuItem groupingMenuItem)
					{
						if (groupingMenuItem.Header.Equals(PasswordListViewResource.NoGrouping))
						{
							groupingMenuItem.IsChecked = true;

						}
						else
						{
							groupingMenuItem.IsChecked = false;
						}
					}
				}
			}
			else
			{
				SortButton.Visibility = Visibility.Visible;

				// Each headed column is compared with every menu item. For example, grouping by a
				// column headed "Name" checks the "Name" item, sets the label to "Name" and
				// unchecks the no-grouping item.
				foreach(var column in OutlookList.Columns.Where(g => g.Header != null))
				{
					foreach (var item in GroupingContextMenu.Items)
					{
						if (item is MenuItem groupingMenuItem)
						{
							if (groupingMenuItem.Header.Equals(PasswordListViewResource.NoGrouping))
							{
								groupingMenuItem.IsChecked = false;
							}
							else if (groupingMenuItem.Header.Equals(column.Header))
							{
								groupingMenuItem.IsChecked = column.IsGrouped;

								if (groupingMenuItem.IsChecked)
								{
									this.GroupControl.Text = column.Header.ToString();
								}
							}
						}
					}

					// Only the grouped column's order determines the image.
					if (column.IsGrouped)
						this.SetImage(column.SortOrder == ColumnSortOrder.Ascending);
				}
			}
		}

		private void SetGroupingColumn()
		{
			this.SetSelection();
		}

		/// <summary>
		/// A left click opens the menu at this control. Before the first items-source change has
		/// built the menu, the click does nothing.
		/// </summary>
		private void GroupControl_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton != MouseButtonState.Pressed)
				return;

			if (GroupingContextMenu == null)
				return;

			GroupingContextMenu.PlacementTarget = this;
			GroupingContextMenu.IsOpen = true;
		}

		/// <summary>
		/// The option whose FieldName matches gets the given indexes and direction. Every other
		/// option gets -1 for both indexes but keeps its SortAsc value.
		/// </summary>
		private void ConfigureGridOption(string fieldName, int groupIndex, int sortIndex, bool asc)
		{
			if (OutlookList?.GridOptions == null)
				return;

			foreach (var option in OutlookList.GridOptions.ToList())
			{
				if (option.FieldName == fieldName)
				{
					option.GroupIndex = groupIndex;
					option.SortIndex = sortIndex;
					option.SortAsc = asc;
				}
				else
				{
					option.GroupIndex = -1;
					option.SortIndex = -1;
				}
			}
		}

		private void SortButton_OnClick(object sender, RoutedEventArgs e)
		{
			// Finds the grouped column by comparing its header text with the label, which
			// SetSelection set to that header.
			var column = this.OutlookList.Columns.FirstOrDefault(col => col.Header != null && col.Header.ToString().Equals(this.GroupControl.Text));

			if (column == null)
				return;

			// Flips the direction: Ascending becomes Descending, and any other order becomes
			// Ascending.
			this.Group(column, column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending);
		}

		public void SetImage(bool asc)
		{
			if (asc)
			{
				SortImage.Source = (System.Windows.Media.ImageSource)FindResource(ImageAscending);
			}
			else
			{
				SortImage.Source = (System.Windows.Media.ImageSource)FindResource(ImageDescending);
			}
		}
	}
}
