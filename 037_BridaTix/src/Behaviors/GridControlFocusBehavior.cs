/*
 * Keeps a DevExpress grid's focused row in step with its selection, and gives the grid view
 * keyboard focus once after the first load. OnAttached subscribes to Loaded and SelectionChanged,
 * and OnDetaching removes the same two handlers, so the pairing must stay symmetric or the grid
 * keeps a reference to a detached behavior.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using BridaTix.Controls;

namespace BridaTix.Behaviors
{
    public class GridControlFocusBehavior : PsrBehavior<GridControl>
    {
        /// <summary>
        /// Set on the first Loaded event so that later Loaded events, such as after re-templating,
        /// do not pull focus again.
        /// </summary>
        private bool _isLoaded;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            if (AssociatedObject.SelectedItems == null || AssociatedObject.SelectedItems.Count == 0)
                return;

            int[] selectedRowHandles = AssociatedObject.GetSelectedRowHandles();
            // Leaves focus alone when the focused row is already one of the selected rows, so
            // clicking within a selection does not move it.
            if (selectedRowHandles.Contains(AssociatedObject.View.FocusedRowHandle))
                return;

            // Assigns every selected handle in turn, so focus ends on the last one returned;
            // selected handles {2, 5} leave row 5 focused.
            foreach (int rowHandle in selectedRowHandles)
                AssociatedObject.View.FocusedRowHandle = rowHandle;
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs e)
        {
            if (_isLoaded)
                return;

            _isLoaded = true;

            // Deferred to ApplicationIdle so focus is set after layout has finished; any exception
            // from Focus is swallowed and the view simply stays unfocused.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    AssociatedObject?.View?.Focus();
                }
                catch
                {
                    // ignore
                }
            }), DispatcherPriority.ApplicationIdle);
        }
    }
}
