/*
 * Persists a DevExpress grid's layout in a session-scoped cache and restores it from there. When
 * attached, the behavior restores the layout when the grid loads or its items source changes. It
 * also watches column width, order, grouping, visibility and sort, the filter, and group-row
 * expand and collapse. Every such change goes through ProcessLayoutChanging, which merges a burst
 * of changes into one queued dispatcher call. That call serializes the layout to a string and
 * writes it to the cache. The cache key comes from GridOptionGuid, and with no key set nothing is
 * loaded or saved.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Grid;
using TelneNia.Utils;
using PsrOfflineWpfClient.Wpf.ExceptionHandling;
using BridaTix.Controls;

namespace PsrOfflineWpfClient.Wpf.Utils
{
	public class GridLayoutSavingBehavior : Behavior<SaveGroupingGridControl>
	{
		#region Private Members

		/// <summary>
		/// Joined with GridOptionGuid to form the cache key, so a value of "abc" gives
		/// "GridControlSettings_abc".
		/// </summary>
		private const string GridOptionSettingsNamePrefix = "GridControlSettings_";

		private readonly GridOptionsCache _gridOptionsCache;
		/// <summary>
		/// True while a save is queued on the dispatcher; changes arriving in that window are
		/// dropped because the queued save will capture them.
		/// </summary>
		private bool _isLocked;
		/// <summary>
		/// Stays false until the first Loaded has restored the layout, so changes made while the
		/// grid first builds are not saved over the stored layout.
		/// </summary>
		private bool _isLoaded;

		private string _gridOptionGuid;
		private string _gridOptionSettingsName;

		#endregion

		#region Properties

		private GridControl Grid => AssociatedObject;

		#endregion

		#region Constructor

		public GridLayoutSavingBehavior ()
		{
			_isLoaded = false;
			// The cache is obtained per client session id, so layouts are kept per session.
			_gridOptionsCache = GridOptionsCache.GetInstance (App.Client.SessionId);
		}

		#endregion


		#region Event Handling

		private void GridLoaded (object sender, RoutedEventArgs e) 
		{
			LoadGrid ();

			_isLoaded = true;
		}

		private void GridGroupRowExpanded (object sender, RowEventArgs e)
		{
			ProcessLayoutChanging ();
		}

		private void GridGroupRowCollapsed (object sender, RowEventArgs e)
		{
			ProcessLayoutChanging ();
		}

		#endregion

		/// <summary>
		/// Setting null or whitespace stores the value but keeps the previous settings name, so an
		/// earlier key stays in use.
		/// </summary>
		public string GridOptionGuid
		{
			get => _gridOptionGuid;
			set
			{
				_gridOptionGuid = value;

				if (string.IsNullOrWhiteSpace(value))
				{
					return;
				}

				_gridOptionSettingsName = GridOptionSettingsNamePrefix + value;
			}
		}

		#region private methods

		/// <summary>
		/// Reads the cached layout text, encodes it as UTF-8 and lets the grid restore from that
		/// stream. Errors are shown to the user instead of thrown, so an unreadable stored layout
		/// does not stop the view.
		/// </summary>
		private void LoadGrid ()
		{
			if (((UIElement) Grid).Visibility != Visibility.Visible)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(_gridOptionSettingsName))
			{
				return;
			}

			try
			{
				var gridLayout = _gridOptionsCache.GetGridLayout(_gridOptionSettingsName);

				using var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(gridLayout));
				Grid.RestoreLayoutFromStream(memoryStream);
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex);
			}
		}

		/// <summary>
		/// The grid writes its layout into the stream, which leaves the position at the end, so it
		/// is rewound to the start before the text is read and stored under the same key.
		/// </summary>
		private void SaveGrid ()
		{
			if (Grid?.Columns == null)
			{
				return;
			}

			if (((UIElement) Grid).Visibility != Visibility.Visible)
			{
				return;
			}

			if (string.IsNullOrWhiteSpace(_gridOptionSettingsName))
			{
				return;
			}

			try
			{
				using var memoryStream = new MemoryStream();
				using var streamReader = new StreamReader(memoryStream);
				Grid.SaveLayoutToStream(memoryStream);

				memoryStream.Seek(0, SeekOrigin.Begin);
				var gridLayout = streamReader.ReadToEnd();

				_gridOptionsCache.SetGridLayout(_gridOptionSettingsName, gridLayout);
			}
			catch (Exception ex)
			{
				ExceptionNotificationHelper.ShowMessage(ex);
			}
		}

		#endregion

		#region Subscribe

		/// <summary>
		/// These column properties are watched through descriptors with AddValueChanged, and the
		/// same handler delegates are passed to RemoveValueChanged so they can be matched.
		/// </summary>
		private static DependencyPropertyDescriptor ActualWidthDescriptor => DependencyPropertyDescriptor.FromProperty (BaseColumn.ActualHeaderWidthProperty, typeof (GridColumn));

		private static DependencyPropertyDescriptor VisibleIndexDescriptor => DependencyPropertyDescriptor.FromProperty (BaseColumn.VisibleIndexProperty, typeof (GridColumn));

		private static DependencyPropertyDescriptor GroupIndexDescriptor => DependencyPropertyDescriptor.FromProperty (GridColumn.GroupIndexProperty, typeof (GridColumn));

		private static DependencyPropertyDescriptor VisibleDescriptor => DependencyPropertyDescriptor.FromProperty (BaseColumn.VisibleProperty, typeof (GridColumn));

		private static DependencyPropertyDescriptor SortOrderDescriptor => DependencyPropertyDescriptor.FromProperty (ColumnBase.SortOrderProperty, typeof (GridColumn));

		protected override void OnAttached()
		{
			base.OnAttached();

			Grid.Loaded += GridLoaded;
			Grid.ItemsSourceChanged += Grid_ItemsSourceChanged;

			Grid.GroupRowExpanded += GridGroupRowExpanded;
			Grid.GroupRowCollapsed += GridGroupRowCollapsed;

			// If the columns do not exist yet, subscribing waits for the grid's Loaded event.
			if (Grid.Columns != null)
			{
				SubscribeColumns();
			}
			else
			{
				Grid.Loaded += OnGridLoaded;
			}

			Grid.FilterChanged += OnGridFilterChanged;
			Grid.AutoGeneratedColumns += OnGridColumnsAutoGenerated;
		}

		private void Grid_ItemsSourceChanged (object sender, ItemsSourceChangedEventArgs e)
		{
			LoadGrid ();
		}

		/// <summary>
		/// Removes every handler OnAttached may have added, including the value-change handlers on
		/// each column.
		/// </summary>
		protected override void OnDetaching()
		{
			Grid.Loaded -= GridLoaded;
			Grid.ItemsSourceChanged -= Grid_ItemsSourceChanged;

			Grid.GroupRowExpanded -= GridGroupRowExpanded;
			Grid.GroupRowCollapsed -= GridGroupRowCollapsed;

			UnSubscribeColumns();
			Grid.Loaded -= OnGridLoaded;
			Grid.FilterChanged -= OnGridFilterChanged;
			Grid.AutoGeneratedColumns -= OnGridColumnsAutoGenerated;
			base.OnDetaching();
		}

		private void SubscribeColumns()
		{
			Grid.Columns.CollectionChanged += ColumnsCollectionChanged;
			foreach (var column in Grid.Columns)
			{
				SubscribeColumn (column);
			}
		}

		private void UnSubscribeColumns()
		{
			Grid.Columns.CollectionChanged -= ColumnsCollectionChanged;
			foreach (GridColumn column in Grid.Columns)
			{
				UnSubscribeColumn (column);
			}
		}

		private void SubscribeColumn(GridColumn column)
		{
			ActualWidthDescriptor.AddValueChanged (column, OnColumnWidthChanged);
			VisibleIndexDescriptor.AddValueChanged (column, OnColumnVisibleIndexChanged);
			GroupIndexDescriptor.AddValueChanged (column, OnColumnGroupIndexChanged);
			VisibleDescriptor.AddValueChanged (column, OnColumnVisibleChanged);
			SortOrderDescriptor.AddValueChanged (column, OnSortOrderChanged);
		}

		private void UnSubscribeColumn(GridColumn column)
		{
			ActualWidthDescriptor.RemoveValueChanged (column, OnColumnWidthChanged);
			VisibleIndexDescriptor.RemoveValueChanged (column, OnColumnVisibleIndexChanged);
			GroupIndexDescriptor.RemoveValueChanged (column, OnColumnGroupIndexChanged);
			VisibleDescriptor.RemoveValueChanged (column, OnColumnVisibleChanged);
			SortOrderDescriptor.RemoveValueChanged (column, OnSortOrderChanged);
		}

		#endregion

		#region LayoutChangedProcessing

		/// <summary>
		/// Example: resizing a column fires many width changes. The first one sets the lock and
		/// queues a save, and later ones return at once. The queued action clears the lock and
		/// saves once with the final width.
		/// </summary>
		private void ProcessLayoutChanging()
		{
			if (_isLocked)
			{
				return;
			}

			_isLocked = true;
			Dispatcher.BeginInvoke(new Action(() =>
			{
				_isLocked = false;
				// Saves requested before the first load finishes are dropped, not deferred.
				if (_isLoaded)
				{
					SaveGrid ();
				}
			}));
		}

		#endregion

		#region EventSubscribing

		private void OnGridLoaded (object sender, RoutedEventArgs e)
		{
			SubscribeColumns();
			Grid.Columns.CollectionChanged += ColumnsCollectionChanged;
		}

		/// <summary>
		/// Generated columns were not there at attach time, so they are watched now, and their
		/// appearance counts as a layout change.
		/// </summary>
		private void OnGridColumnsAutoGenerated (object sender, RoutedEventArgs e)
		{
			ProcessLayoutChanging();
			SubscribeColumns();
		}

		/// <summary>
		/// Columns that leave are unwatched and columns that arrive are watched. A change event
		/// with neither list triggers no save and no resubscription.
		/// </summary>
		private void ColumnsCollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
		{
			if(e.NewItems!=null || e.OldItems!=null)
				ProcessLayoutChanging();

			if (e.OldItems != null)
			{
				foreach (GridColumn column in e.OldItems)
				{
					UnSubscribeColumn (column);
				}
			}
			if (e.NewItems != null)
			{
				foreach (GridColumn column in e.NewItems)
				{
					SubscribeColumn (column);
				}
			}
		}

		private void OnGridFilterChanged (object sender, RoutedEventArgs e)
		{
			ProcessLayoutChanging();
		}

		/// <summary>
		/// All of these column handlers funnel into the same merged save.
		/// </summary>
		private void OnColumnWidthChanged (object sender, EventArgs args)
		{
			ProcessLayoutChanging();
		}

		private void OnColumnVisibleIndexChanged (object sender, EventArgs args)
		{
			ProcessLayoutChanging();
		}

		private void OnColumnGroupIndexChanged (object sender, EventArgs args)
		{
			ProcessLayoutChanging();
		}

		private void OnColumnVisibleChanged (object sender, EventArgs args)
		{
			ProcessLayoutChanging();
		}

		private void OnSortOrderChanged (object sender, EventArgs args)
		{
			ProcessLayoutChanging();
		}

		#endregion
	}
}
