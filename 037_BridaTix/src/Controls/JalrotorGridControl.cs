using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BridaTix.Controls
{
    /// <summary>
    /// Version of the DevExpress GridControl, this automatically sets several settings all of our grids use
    /// </summary>
    public class JalrotorGridControl : GridControl
    {
        /// <summary>
        /// The grid's DataPresenter scroll info is found once the grid has loaded. It stays null
        /// for views other than TableView, or when no presenter is found.
        /// </summary>
        private IScrollInfo _scrollInfo;
        /// <summary>
        /// JalrotorGridControl default constructor
        /// </summary>
        public JalrotorGridControl()
            : base() { Loaded += grid_Loaded; }

        /// <summary>
        /// Rebuild the grid's restore layout
        /// </summary>
        public void RefreshLayout()
        {
            // The layout is not rebuilt here. Listeners of ReloadLayout are expected to rebuild it
            // outside the current layout pass.
            RaiseReloadLayout();
        }

        /// <summary>
        /// Event to trigger creating the grid restore layout
        /// </summary>
        public event EventHandler ReloadLayout;

        /// <summary>
        /// Event raised to indicate the restore layout has been applied (and the grid can now be created)
        /// </summary>
        public event EventHandler RestoreLayoutApplied;

        /// <summary>
        /// Event handler to create the grid restore layout
        /// </summary>
        private void RaiseReloadLayout()
        {
            // Ran into funky issues with the grid layout event triggering from within a layout event, so throwing it to another listener :)
            ReloadLayout?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event handler to indicate the grid restore layout has been applied
        /// </summary>
        private void RaiseRestoreLayoutApplied()
        {
            RestoreLayoutApplied?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restores a grid layout and raises that the restore layout has been applied
        /// </summary>
        /// <param name="stream">Restore layout</param>
        public void RestoreLayoutByStream(Stream stream)
        {
            // Listeners are told only after the restore has finished, so the grid can be built on
            // the restored layout.
            RestoreLayoutFromStream(stream);
            RaiseRestoreLayoutApplied();
        }

        /// <summary>
        /// Turns off column filtering and fixes mousewheel behaviour once the grid is loaded
        /// </summary>
        private void grid_Loaded(object sender, RoutedEventArgs e)
        {
            // This settings pass runs on every Loaded event, and each run adds one more MouseWheel
            // handler.
            var gridControl = (GridControl)sender;

            // Verify this is a regular datagrid(TableView) and not a tree datagrid (TreeListView) or something else
            if (gridControl.View is TableView tableView)
            {
                // Turn off automatic filtering menu
                tableView.AllowColumnFiltering = false;

                // Save the IScrollInfo for later usage
                _scrollInfo = LayoutHelper.FindElementByType(tableView, typeof(DataPresenter)) as IScrollInfo;

                // Listen to the MouseWheel events
                gridControl.AddHandler(MouseWheelEvent, new MouseWheelEventHandler(GridControl_MouseWheel), true);
            }
        }

        /// <summary>
        /// Fix the MouseWheel action when at the end of the grid
        /// </summary>
        private void GridControl_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // If for some reason the scrollInfo is null, we exit
            if (_scrollInfo == null)
            {
                return;
            }

            // This fix prevents 2 things from happening
            // 1: When you reach the end of the scroll bar the control stops scrolling for a few seconds
            // 2: When you scroll up over the edge also
            if (e.Delta < 0 && _scrollInfo.VerticalOffset + _scrollInfo.ViewportHeight >= _scrollInfo.ExtentHeight ||
                e.Delta > 0 && Math.Abs(_scrollInfo.VerticalOffset) <= 0.001)
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// Can be used to limit the height the grid measures itself with
        /// </summary>
        public int MaxScrollHeight
        {
            get { return (int)GetValue(MaxScrollHeightProperty); }
            set { SetValue(MaxScrollHeightProperty, value); }
        }

        public static readonly DependencyProperty MaxScrollHeightProperty =
            DependencyProperty.Register("MaxScrollHeight", typeof(int), typeof(JalrotorGridControl),
                new UIPropertyMetadata(0));

        protected override Size MeasureOverride(Size availableSize)
        {
            // A MaxScrollHeight of 0 means no limit. Example: with MaxScrollHeight 400 and 900
            // available, the grid is measured at 400.
            if (MaxScrollHeight > 0 && availableSize.Height > MaxScrollHeight)
            {
                availableSize.Height = MaxScrollHeight;
            }

            // Infinite space is replaced by the current actual size, so the grid does not try to
            // measure every row. On the first pass that size is 0.
            if (double.IsInfinity(availableSize.Width))
            {
                availableSize.Width = ActualWidth;
            }

            if (double.IsInfinity(availableSize.Height))
            {
                availableSize.Height = ActualHeight;
            }

            return base.MeasureOverride(availableSize);
        }
    }
}
