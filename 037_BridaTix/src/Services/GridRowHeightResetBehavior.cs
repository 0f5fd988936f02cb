/*
 * Keeps two rows of the nearest enclosing Grid at fixed sizes whenever the attached DevExpress
 * LayoutGroup is collapsed or expanded. OnAttached hooks both events and looks up the Grid once.
 * Each handler retries the lookup if it failed, then gives the row at StarGridRowIndex a half-star
 * height and the row at AutoGridRowIndex an Auto height.
 */
using DevExpress.Xpf.LayoutControl;
using BridaTix.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Services
{
    public class GridRowHeightResetBehavior : PsrBehavior<LayoutGroup>
    {
        /// <summary>
        /// Both indexes must be valid positions in the found Grid's RowDefinitions, or the handlers
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        public int StarGridRowIndex { get; set; }
        public int AutoGridRowIndex { get; set; }
        private Grid _parentGrid;

        protected override void OnAttached()
        {
            base.AssociatedObject.Collapsed += AssociatedObjectOnCollapsed;
            base.AssociatedObject.Expanded += AssociatedObjectOnExpanded;
            // Only the logical tree is searched, at attach time and again on collapse or expand
            // while no Grid has been found. If no Grid is found, _parentGrid stays null.
            FindParentGrid();
        }

        private void AssociatedObjectOnCollapsed(object sender, EventArgs eventArgs)
        {
            if (_parentGrid == null) FindParentGrid();
            if (_parentGrid == null) return;
            _parentGrid.RowDefinitions[StarGridRowIndex].Height = new GridLength(0.5, GridUnitType.Star);
            _parentGrid.RowDefinitions[AutoGridRowIndex].Height = GridLength.Auto;
        }

        private void AssociatedObjectOnExpanded(object sender, EventArgs eventArgs)
        {
            if (_parentGrid == null) FindParentGrid();
            if (_parentGrid == null) return;
            // Expanding applies the same heights as collapsing, so the Grid is laid out from the
            // same row sizes in either state.
            _parentGrid.RowDefinitions[StarGridRowIndex].Height = new GridLength(0.5, GridUnitType.Star);
            _parentGrid.RowDefinitions[AutoGridRowIndex].Height = GridLength.Auto;
        }

        private void FindParentGrid()
        {
            // Walks up the logical parents and keeps the first Grid it meets, so the nearest
            // ancestor Grid is used.
            for (DependencyObject parent = LogicalTreeHelper.GetParent(AssociatedObject); parent != null;
                parent = LogicalTreeHelper.GetParent(parent))
            {
                if (parent is Grid grid)
                {
                    _parentGrid = grid;
                    return;
                }
            }
        }
    }
}
