using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Lets the items of type ItemType of a ListView be dragged to another position. The list's
    /// ItemsSource must be an ObservableCollection of ItemType. ProcessDrop decides what a drop does;
    /// without a handler the item is moved to the drop position.
    /// </summary>
    public class ListViewDragDropManager<ItemType> where ItemType : class
    {
        private readonly ListView _listView;
        private Point _startPoint;
        private int _startIndex = -1;

        public event EventHandler<ProcessDropEventArgs<ItemType>> ProcessDrop;

        public ListViewDragDropManager(ListView listView)
        {
            _listView = listView;
            _listView.AllowDrop = true;
            _listView.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            _listView.PreviewMouseMove += OnPreviewMouseMove;
            _listView.DragOver += OnDragOver;
            _listView.Drop += OnDrop;
        }

        public bool IsDragInProgress { get; private set; }

        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(_listView);
            _startIndex = IndexUnderMouse(e.GetPosition);
        }

        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (IsDragInProgress || e.LeftButton != MouseButtonState.Pressed || _startIndex < 0 || _startIndex >= _listView.Items.Count)
                return;

            var diff = e.GetPosition(_listView) - _startPoint;
            if (Math.Abs(diff.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(diff.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            // Both managers of a list see the move; only the one whose type the item has drags it.
            if (!(_listView.Items[_startIndex] is ItemType item))
                return;

            IsDragInProgress = true;
            try
            {
                System.Windows.DragDrop.DoDragDrop(_listView, new DataObject(typeof(ItemType), item), DragDropEffects.Move | DragDropEffects.Copy);
            }
            finally
            {
                IsDragInProgress = false;
                _startIndex = -1;
            }
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(ItemType)))
                return;
            e.Effects = DragDropEffects.Move;
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(typeof(ItemType)) || !(_listView.ItemsSource is ObservableCollection<ItemType> items))
                return;

            var data = (ItemType)e.Data.GetData(typeof(ItemType));
            var oldIndex = items.IndexOf(data);
            var newIndex = IndexUnderMouse(e.GetPosition);
            if (newIndex < 0)
                newIndex = items.Count - 1;

            if (oldIndex == newIndex)
                return;

            var args = new ProcessDropEventArgs<ItemType>(items, data, oldIndex, newIndex, e.AllowedEffects);
            if (ProcessDrop != null)
            {
                ProcessDrop(this, args);
            }
            else
            {
                if (oldIndex > -1)
                    items.Move(oldIndex, newIndex);
                else
                    items.Insert(Math.Max(newIndex, 0), data);
                args.Effects = DragDropEffects.Move;
            }

            e.Effects = args.Effects;
            e.Handled = true;
        }

        private int IndexUnderMouse(Func<IInputElement, Point> getPosition)
        {
            for (var i = 0; i < _listView.Items.Count; i++)
            {
                if (_listView.ItemContainerGenerator.ContainerFromIndex(i) is ListViewItem container
                    && new Rect(container.RenderSize).Contains(getPosition(container)))
                    return i;
            }

            return -1;
        }
    }
}
