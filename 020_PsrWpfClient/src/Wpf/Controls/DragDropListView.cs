/*
 * Lets the rows of a ListView be reordered by dragging, with two drag managers on the same view,
 * one per item type. On a drop, the handler swaps the dragged item with the item at the target
 * position, or inserts it if it had no position in the list, and marks the drop as a move. Only
 * drops of config items then raise AfterDrop.
 */
using PsrSsoLib;
using PsrWpfClient.Wpf.Helper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Controls
{
    public class AfterDropEventArgs : EventArgs
    {
        /// <summary>
        /// This class leaves it false when it raises AfterDrop.
        /// </summary>
        public bool RemoveSelection;
    }

    public class DragDropListView : ListView
    {
        private readonly ListViewDragDropManager<SSO.SsoScriptConfigListItem> _dragManager;
        private readonly ListViewDragDropManager<SsoConfigItem> _dragManagerConfigItem;

        public event AfterDropEventHandler AfterDrop;

        public DragDropListView()
        {
            DragEnter += OnListViewDragEnter;
            Drop += OnListViewDrop;

            // Both managers watch this view, and each handles drops of its own item type.
            _dragManager = new ListViewDragDropManager<SSO.SsoScriptConfigListItem>(this);
            _dragManagerConfigItem = new ListViewDragDropManager<SsoConfigItem>(this);
            _dragManager.ProcessDrop += DragManager_ProcessDrop;
            _dragManagerConfigItem.ProcessDrop += DragManager_ProcessDropConfigItem;
        }

        private void OnListViewDragEnter(object sender, DragEventArgs e)
        {
            // Shows a move effect as soon as a drag enters the list.
            e.Effects = DragDropEffects.Move;
        }

        private void OnListViewDrop(object sender, DragEventArgs e)
        {
            DragDropEffects dd = e.Effects;
        }

        private void DragManager_ProcessDrop(object sender, ProcessDropEventArgs<SSO.SsoScriptConfigListItem> e)
        {
            int maxIndex = Math.Max(e.OldIndex, e.NewIndex);
            int minIndex = Math.Min(e.OldIndex, e.NewIndex);

            // A negative index means the item had no old position here, so it is inserted at the
            // new index.
            if (minIndex < 0)
            {
                e.ItemsSource.Insert(maxIndex, e.DataItem);
            }
            else
            {
                // If either index holds null, the drop ends without changing the list or the
                // effect.
                if (e.ItemsSource[minIndex] == null || e.ItemsSource[maxIndex] == null)
                {
                    return;
                }

                // These two moves swap the items at the two indices. For [A,B,C,D] with indices 1
                // and 3, the first move gives [A,C,D,B], and the second moves D from 2 to 1,
                // giving [A,D,C,B].
                e.ItemsSource.Move(minIndex, maxIndex);
                e.ItemsSource.Move(maxIndex - 1, minIndex);
            }
            e.Effects = DragDropEffects.Move;
        }

        private void DragManager_ProcessDropConfigItem(object sender, ProcessDropEventArgs<SsoConfigItem> e)
        {
            int maxIndex = Math.Max(e.OldIndex, e.NewIndex);
            int minIndex = Math.Min(e.OldIndex, e.NewIndex);
            // Works the same way as the swap or insert for script items.
            if (minIndex < 0)
            {
                e.ItemsSource.Insert(maxIndex, e.DataItem);
            }
            else
            {
                if (e.ItemsSource[minIndex] == null || e.ItemsSource[maxIndex] == null)
                {
                    return;
                }
                e.ItemsSource.Move(minIndex, maxIndex);
                e.ItemsSource.Move(maxIndex - 1, minIndex);
            }
            e.Effects = DragDropEffects.Move;
            // Raised after the list has changed, on both the swap and the insert path.
            OnAfterDrop(new AfterDropEventArgs());
        }

        public void OnAfterDrop(AfterDropEventArgs e)
        {
            AfterDrop?.Invoke(this, e);
        }


        /// <summary>
        /// True while either manager is dragging. A null manager counts as not dragging.
        /// </summary>
        public bool IsDragInProgress => (_dragManagerConfigItem?.IsDragInProgress ?? false) || (_dragManager?.IsDragInProgress ?? false);
    }
}
