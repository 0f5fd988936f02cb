/*
 * Lets a WPF ListView take part in DevExpress grid drag and drop. Attaching the manager to a
 * ListView registers a drop target factory, a row drag helper whose drag source points back to the
 * same ListView, and the manager itself on the list. A drag can begin on any mouse press and
 * carries the ListView's selected items. On drop, each row carried by the source manager is
 * appended to the end of this ListView's ItemsSource, which must be an IList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Collections;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid.DragDrop;
using DevExpress.Xpf.Grid;

#region ListViewDragDropManager


namespace BridaTix.Controls
{
    public class ListViewDropFactory : DragDropManagerBase.DragDropManagerDropTargetFactory
    {
    }

    public class ListViewDragSource : DragDropManagerBase.SupportDragDropBase
    {
        /// <summary>
        /// Casts the base manager back, so this source only works when created by a
        /// ListViewDragDropManager, as OnAttached does.
        /// </summary>
        private ListViewDragDropManager ListViewDragDropManager { get { return (ListViewDragDropManager)dragDropManager; } }
        protected override FrameworkElement Owner { get { return ListViewDragDropManager.ListView; } }
        public ListViewDragSource(DragDropManagerBase dragDropManager) : base(dragDropManager) { }
        protected override FrameworkElement SourceElementCore { get { return ListViewDragDropManager.ListView; } }
    }


    public class ListViewDragDropManager : DragDropManagerBase
    {
        protected ListView _listView;
        public ListView ListView { get { return _listView; } }

        public ListViewDragDropManager() { }
        /// <summary>
        /// Attach runs OnAttached, which fills _listView; the parameterless constructor leaves it
        /// null until Attach is called.
        /// </summary>
        public ListViewDragDropManager(ListView listView)
            : base() { Attach(listView); }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Attaching to anything other than a ListView throws InvalidCastException here.
            _listView = (ListView)AssociatedObject;

            DevExpress.Xpf.Core.DragManager.SetDropTargetFactory(_listView, new ListViewDropFactory());

            DragDropHelper = new DevExpress.Xpf.Grid.RowDragDropElementHelper(new ListViewDragSource(this), true);

            SetDragDropManager(_listView, this);
        }

        protected override IList ItemsSource { get { return (IList)_listView.ItemsSource; } }

        protected override void OnDrop(DragDropManagerBase sourceManager, UIElement source, Point pt)
        {
            base.OnDrop(sourceManager, source, pt);

            // Items are appended after the base handling and nothing is removed from the source
            // list here; a non-IList ItemsSource throws on the cast.
            foreach (object item in sourceManager.ViewInfo.DraggingRows)
            {
                ((IList)_listView.ItemsSource).Add(item);
            }
        }

        public override void OnDragOver(DragDropManagerBase sourceManager, UIElement source, Point pt)
        {
            base.OnDragOver(sourceManager, source, pt);
            // Any position over the list counts as the data area, matching OnDrop, which appends
            // regardless of the pointer.
            sourceManager.SetDropTargetType(DropTargetType.DataArea);
        }
        protected override IList CalcDraggingRows(IndependentMouseEventArgs e)
        {
            return _listView.SelectedItems.Cast<object>().ToList();
        }
        protected override bool CanStartDrag(MouseButtonEventArgs e)
        {
            return true;
        }

        protected override bool CustomAllowDrag(IndependentMouseEventArgs e)
        {
            // DraggingRows is set before the start-drag args are raised; since RaiseStartDragEvent
            // never returns null and sets CanDrag to true, this always returns true.
            DraggingRows = CalcDraggingRows(e);
            StartDragEventArgs args = RaiseStartDragEvent(e);
            if (args == null)
                return true;
            return args.CanDrag;
        }
        protected override StartDragEventArgs RaiseStartDragEvent(IndependentMouseEventArgs e)
        {
            return new StartDragEventArgs() { CanDrag = true };
        }
    }
}
#endregion
