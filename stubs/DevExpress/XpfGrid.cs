// Stands in for DevExpress (DevExpress.Xpf.Grid): the data grid, its views, columns and tree nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Serialization;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// A flat grid: rows are the items of ItemsSource in order (row handle = visible index), there are
    /// no group rows. The layout saved and restored is the columns' state.
    /// </summary>
    public class GridControl : Control, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(object), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).ItemsSourceChanged?.Invoke(d, new ItemsSourceChangedEventArgs())));
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(DataViewBase), typeof(GridControl), new PropertyMetadata(null));
        public static readonly DependencyProperty FilterCriteriaProperty =
            DependencyProperty.Register("FilterCriteria", typeof(CriteriaOperator), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).FilterChanged?.Invoke(d, new RoutedEventArgs())));

        public object ItemsSource { get { return GetValue(ItemsSourceProperty); } set { SetValue(ItemsSourceProperty, value); } }
        public DataViewBase View { get { return (DataViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public CriteriaOperator FilterCriteria { get { return (CriteriaOperator)GetValue(FilterCriteriaProperty); } set { SetValue(FilterCriteriaProperty, value); } }
        public CriteriaOperator ExtraFilter { get; set; }
        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(GridControl), new PropertyMetadata(null));

        static GridControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GridControl), new FrameworkPropertyMetadata(typeof(GridControl)));
        }

        public GridControl()
        {
            SelectedItems = new List<object>();
        }

        /// <summary>
        /// The look's data grid gets one column a grid column (its header, or else its field name); a grid without
        /// columns shows the rows' properties. Its selection fills SelectedItems and raises SelectionChanged.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (!(GetTemplateChild("PART_Grid") is DataGrid grid))
                return;
            grid.AutoGenerateColumns = Columns.Count == 0;
            foreach (var column in Columns.Where(c => c.Visible && !string.IsNullOrEmpty(c.FieldName)))
                grid.Columns.Add(new DataGridTextColumn { Header = column.Header ?? column.FieldName, Binding = new System.Windows.Data.Binding(column.FieldName) });
            grid.SelectionChanged += (sender, e) =>
            {
                if (SelectedItems != null)
                {
                    // Only what changed, so a bound list reports each row once.
                    foreach (var item in e.RemovedItems)
                        SelectedItems.Remove(item);
                    foreach (var item in e.AddedItems)
                        if (!SelectedItems.Contains(item))
                            SelectedItems.Add(item);
                }
                SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
            };
        }

        /// <summary>The focused row; a binding follows it both ways.</summary>
        public object SelectedItem { get { return GetValue(SelectedItemProperty); } set { SetValue(SelectedItemProperty, value); } }
        /// <summary>The selected rows; a bound list is filled by the grid.</summary>
        public IList SelectedItems { get { return (IList)GetValue(SelectedItemsProperty); } set { SetValue(SelectedItemsProperty, value); } }

        public event EventHandler<ItemsSourceChangedEventArgs> ItemsSourceChanged;
        public event RoutedEventHandler FilterChanged;
        public event RoutedEventHandler AutoGeneratedColumns;
        public event RoutedEventHandler EndGrouping;
        public event EventHandler<RowEventArgs> GroupRowExpanded;
        public event EventHandler<RowEventArgs> GroupRowCollapsed;
        public event EventHandler<GridSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnGroup;
        public event EventHandler<CustomGroupDisplayTextEventArgs> CustomGroupDisplayText;

        IList Rows => (ItemsSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();

        public int VisibleRowCount => Rows.Count;
        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;
        public object GetRow(int rowHandle) => rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : null;
        public bool IsGroupRowHandle(int rowHandle) => rowHandle < 0;
        public bool IsGroupRowExpanded(int rowHandle) => false;
        public void ExpandGroupRow(int rowHandle) { }
        public void CollapseGroupRow(int rowHandle) { }
        public int[] GetSelectedRowHandles() => SelectedItems.Cast<object>().Select(i => Rows.IndexOf(i)).Where(h => h >= 0).ToArray();

        public void SelectItem(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < Rows.Count)
            {
                SelectedItems.Add(Rows[rowHandle]);
                SelectionChanged?.Invoke(this, new GridSelectionChangedEventArgs());
            }
        }

        public void ClearSorting()
        {
            foreach (var column in Columns)
                column.SortOrder = ColumnSortOrder.None;
        }

        public void GroupBy(GridColumn column, ColumnSortOrder sortOrder, bool option)
        {
            column.SortOrder = sortOrder;
            column.GroupIndex = Columns.Count(c => c != column && c.IsGrouped);
            EndGrouping?.Invoke(this, new RoutedEventArgs());
        }

        public void ClearGrouping()
        {
            foreach (var column in Columns)
                column.GroupIndex = -1;
            EndGrouping?.Invoke(this, new RoutedEventArgs());
        }

        protected virtual void ApplyFilter(CriteriaOperator op, FilterGroupSortChangingEventArgs filterSortArgs, bool skipIfFilterEquals)
        {
            if (!skipIfFilterEquals || !Equals(FilterCriteria, op))
                FilterCriteria = op;
        }

        static readonly string[] LayoutProperties = { "Width", "Visible", "VisibleIndex", "GroupIndex", "SortIndex", "SortOrder" };

        public void SaveLayoutToStream(Stream stream)
        {
            var layout = new XElement("Layout", Columns.Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName ?? ""),
                LayoutProperties.Select(p => new XAttribute(p, TypeDescriptor.GetProperties(c)[p].GetValue(c))))));
            layout.Save(stream);
        }

        /// <summary>Applies the saved state to the columns of the same name and field; each property is offered to OnDeserializeAllowProperty first.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            foreach (var element in XElement.Load(stream).Elements("Column"))
            {
                var column = Columns.FirstOrDefault(c => (c.Name ?? "") == (string)element.Attribute("Name") && (c.FieldName ?? "") == (string)element.Attribute("FieldName"));
                if (column == null)
                    continue;
                foreach (var name in LayoutProperties)
                {
                    var property = TypeDescriptor.GetProperties(column)[name];
                    if (OnDeserializeAllowProperty(new AllowPropertyEventArgs(property)))
                        property.SetValue(column, property.Converter.ConvertFromInvariantString((string)element.Attribute(name)));
                }
            }
        }

        protected virtual bool OnDeserializeAllowProperty(AllowPropertyEventArgs e) => e.Allow;
    }

    public class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(BaseColumn), new PropertyMetadata(true));
        public static readonly DependencyProperty VisibleIndexProperty =
            DependencyProperty.Register("VisibleIndex", typeof(int), typeof(BaseColumn), new PropertyMetadata(-1));
        public static readonly DependencyProperty ActualHeaderWidthProperty =
            DependencyProperty.Register("ActualHeaderWidth", typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty WidthProperty =
            DependencyProperty.Register("Width", typeof(double), typeof(BaseColumn), new PropertyMetadata(double.NaN, (d, e) => d.SetValue(ActualHeaderWidthProperty, e.NewValue)));

        public bool Visible { get { return (bool)GetValue(VisibleProperty); } set { SetValue(VisibleProperty, value); } }
        public int VisibleIndex { get { return (int)GetValue(VisibleIndexProperty); } set { SetValue(VisibleIndexProperty, value); } }
        public double Width { get { return (double)GetValue(WidthProperty); } set { SetValue(WidthProperty, value); } }
        public double ActualWidth => (double)GetValue(ActualHeaderWidthProperty);
        public object Header { get; set; }
        public bool ShowInColumnChooser { get; set; } = true;
    }

    public class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.Register("SortOrder", typeof(ColumnSortOrder), typeof(ColumnBase), new PropertyMetadata(ColumnSortOrder.None));
        public static readonly DependencyProperty SortIndexProperty =
            DependencyProperty.Register("SortIndex", typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));

        public ColumnSortOrder SortOrder { get { return (ColumnSortOrder)GetValue(SortOrderProperty); } set { SetValue(SortOrderProperty, value); } }
        public int SortIndex { get { return (int)GetValue(SortIndexProperty); } set { SetValue(SortIndexProperty, value); } }
        public string FieldName { get; set; }
        public DefaultBoolean AllowGrouping { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowSorting { get; set; } = DefaultBoolean.Default;
    }

    public class GridColumn : ColumnBase
    {
        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register("GroupIndex", typeof(int), typeof(GridColumn), new PropertyMetadata(-1));

        public int GroupIndex { get { return (int)GetValue(GroupIndexProperty); } set { SetValue(GroupIndexProperty, value); } }
        public bool IsGrouped => GroupIndex >= 0;
    }

    public class DataViewBase : Control
    {
        public int FocusedRowHandle { get; set; } = int.MinValue;
    }

    public class GridViewBase : DataViewBase
    {
        public bool ShowGroupPanel { get; set; } = true;
        public bool IsGroupPanelVisible => ShowGroupPanel;
    }

    public class TableView : GridViewBase
    {
        public bool AllowColumnFiltering { get; set; } = true;
        public bool AutoWidth { get; set; }
        public bool ShowColumnHeaders { get; set; } = true;

        public event EventHandler<CellValueChangedEventArgs> CellValueChanging;

        public void BestFitColumns() { }
        public void PostEditor() { }
    }

    public class TreeListView : DataViewBase
    {
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        public void ExpandAllNodes()
        {
            foreach (var node in new TreeListNodeIterator(Nodes))
                node.IsExpanded = true;
        }

        public void MoveFirstRow()
        {
            FocusedRowHandle = Nodes.Count > 0 ? 0 : int.MinValue;
        }
    }

    public class TreeListNode
    {
        public object Content { get; set; }
        public bool IsExpanded { get; set; }
        public TreeListNode ParentNode { get; set; }
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();
        public bool HasChildren => Nodes.Count > 0;
    }

    /// <summary>Walks the nodes and all their descendants, depth first.</summary>
    public class TreeListNodeIterator : IEnumerable<TreeListNode>
    {
        readonly IEnumerable<TreeListNode> nodes;

        public TreeListNodeIterator(IEnumerable<TreeListNode> nodes)
        {
            this.nodes = nodes;
        }

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.SelectMany(n => new[] { n }.Concat(new TreeListNodeIterator(n.Nodes))).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class DataPresenter : ContentControl { }
    public class ExtendedColumnChooserControl : Control { }

    public class RowData
    {
        public object Row { get; set; }
    }

    /// <summary>The data context of one card of a card view: the row it shows.</summary>
    public class CardData
    {
        public object Row { get; set; }
    }

    public class EditGridCellData
    {
        public RowData RowData { get; set; }
    }

    public class ColumnGeneratorItemContext
    {
        public PropertyDescriptor PropertyDescriptor { get; set; }
    }

    public class CellValueChangedEventArgs : RoutedEventArgs
    {
        public object Value { get; set; }
        public object OldValue { get; set; }
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public object Value2 { get; set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public class CustomGroupDisplayTextEventArgs : EventArgs
    {
        public GridColumn Column { get; set; }
        public object Value { get; set; }
        public string DisplayText { get; set; }
        public bool Handled { get; set; }
    }

    public class RowFilterEventArgs : EventArgs
    {
        public int ListSourceRowIndex { get; set; }
        public bool Visible { get; set; }
        public bool Handled { get; set; }
    }

    public class FilterGroupSortChangingEventArgs : EventArgs { }
    public class GridSelectionChangedEventArgs : RoutedEventArgs { }
    public class ItemsSourceChangedEventArgs : RoutedEventArgs { }
    public class RowEventArgs : RoutedEventArgs { }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>Drags rows of its drag source; set by a drag-drop manager.</summary>
    public class RowDragDropElementHelper
    {
        public RowDragDropElementHelper(DevExpress.Xpf.Grid.DragDrop.DragDropManagerBase.SupportDragDropBase supportDragDrop, bool isRelativeMode)
        {
            SupportDragDrop = supportDragDrop;
        }

        public DevExpress.Xpf.Grid.DragDrop.DragDropManagerBase.SupportDragDropBase SupportDragDrop { get; }
    }
}

namespace DevExpress.Xpf.Grid.DragDrop
{
    public enum DropTargetType { None, DataArea, InsertRowsBefore, InsertRowsAfter, InsertRowsIntoNode }

    public class DragDropViewInfo
    {
        public IList DraggingRows { get; set; }
        public DropTargetType DropTargetType { get; set; }
    }

    /// <summary>Drag-and-drop between the element it is attached to and other managers' elements.</summary>
    public abstract class DragDropManagerBase : DevExpress.Mvvm.UI.Interactivity.Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty DragDropManagerProperty =
            DependencyProperty.RegisterAttached("DragDropManager", typeof(DragDropManagerBase), typeof(DragDropManagerBase), new PropertyMetadata(null));

        public static void SetDragDropManager(DependencyObject element, DragDropManagerBase value) => element.SetValue(DragDropManagerProperty, value);

        public DragDropViewInfo ViewInfo { get; } = new DragDropViewInfo();
        public RowDragDropElementHelper DragDropHelper { get; set; }

        public IList DraggingRows
        {
            get { return ViewInfo.DraggingRows; }
            set { ViewInfo.DraggingRows = value; }
        }

        protected virtual IList ItemsSource => null;

        public void SetDropTargetType(DropTargetType dropTargetType) => ViewInfo.DropTargetType = dropTargetType;

        protected virtual void OnDrop(DragDropManagerBase sourceManager, UIElement source, Point pt) { }
        public virtual void OnDragOver(DragDropManagerBase sourceManager, UIElement source, Point pt) { }
        protected virtual IList CalcDraggingRows(IndependentMouseEventArgs e) => new List<object>();
        protected virtual bool CanStartDrag(System.Windows.Input.MouseButtonEventArgs e) => true;
        protected virtual bool CustomAllowDrag(IndependentMouseEventArgs e) => true;
        protected virtual StartDragEventArgs RaiseStartDragEvent(IndependentMouseEventArgs e) => new StartDragEventArgs { CanDrag = true };

        public class DragDropManagerDropTargetFactory { }

        public abstract class SupportDragDropBase
        {
            protected readonly DragDropManagerBase dragDropManager;

            protected SupportDragDropBase(DragDropManagerBase dragDropManager)
            {
                this.dragDropManager = dragDropManager;
            }

            protected abstract FrameworkElement Owner { get; }
            protected abstract FrameworkElement SourceElementCore { get; }
        }
    }

    public class TreeListDragDropManager : DragDropManagerBase
    {
        public event EventHandler<TreeListDropEventArgs> Drop;
    }

    public class TreeListDropEventArgs : EventArgs
    {
        public IList DraggedRows { get; set; }
        public TreeListNode TargetNode { get; set; }
        public DropTargetType DropTargetType { get; set; }
        public bool Handled { get; set; }
    }

    public class StartDragEventArgs : EventArgs
    {
        public bool CanDrag { get; set; }
    }

    public class IndependentMouseEventArgs : EventArgs { }
}

namespace DevExpress.Xpf.Core
{
    public static class DragManager
    {
        public static readonly DependencyProperty DropTargetFactoryProperty =
            DependencyProperty.RegisterAttached("DropTargetFactory", typeof(DevExpress.Xpf.Grid.DragDrop.DragDropManagerBase.DragDropManagerDropTargetFactory), typeof(DragManager), new PropertyMetadata(null));

        public static void SetDropTargetFactory(DependencyObject element, DevExpress.Xpf.Grid.DragDrop.DragDropManagerBase.DragDropManagerDropTargetFactory value) => element.SetValue(DropTargetFactoryProperty, value);
    }
}
