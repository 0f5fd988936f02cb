/*
 * Expands a tree list while a search or filter is active, and collapses the nodes the user had
 * collapsed once it ends. ApplyFilter detects the switch between no filter and some filter. On
 * start, it records every collapsed node that has children and expands all nodes. On end, it
 * collapses the recorded nodes again and clears the list. A restored layout re-runs the start step
 * if a search is active, and pressing Enter selects just the first row.
 */
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;

namespace BridaTix.Controls
{
    /// <summary>
    /// Setzt den Suchfilter an
    /// </summary>
    public class SearchGridControl : JalrotorGridControl
    {
        private List<TreeListNode> _collapsedNodesCore;

        private List<TreeListNode> CollapsedNodes
        {
            get
            {
                return _collapsedNodesCore ?? (_collapsedNodesCore = new List<TreeListNode>());
            }
        }

        /// <summary>
        /// Standard-Ctor
        /// </summary>
        public SearchGridControl()
        {
            KeyUp += SearchGridControl_KeyUp;
            RestoreLayoutApplied += SearchGridControl_RestoreLayoutApplied;
        }

        private void SearchGridControl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Return) return;
            // Only the tree view variant is handled; with any other view, the key is ignored.
            if (!(sender is SearchGridControl sGridControl)) return;
            if (TreeListView == null) return;

            sGridControl.TreeListView.MoveFirstRow();
            int focRow = sGridControl.TreeListView.FocusedRowHandle;

            // int.MinValue is the DevExpress invalid row handle; in that case the current
            // selection is kept.
            if (focRow == int.MinValue) return;

            SelectedItems.Clear();
            SelectItem(focRow);
        }

        private void SearchGridControl_RestoreLayoutApplied(object sender, EventArgs e)
        {
            if (IsSearchActive)
                OnSearchStarted();
        }

        /// <summary>
        /// Faltet alle Zeilen um die Suchergebnisse zu sehen
        /// </summary>
        /// <param name="op"></param>
        /// <param name="filterSortArgs"></param>
        protected override void ApplyFilter(CriteriaOperator op, FilterGroupSortChangingEventArgs filterSortArgs, bool skipIfFilterEquals)
        {
            bool searchIsActive = op != null || ExtraFilter != null;

            // Nodes are recorded before the base call applies the filter, so the collapsed state
            // reflects the tree as it was before the search.
            if (!IsSearchActive &
                searchIsActive)
            {
                OnSearchStarted();
            }

            base.ApplyFilter(op, filterSortArgs, skipIfFilterEquals);

            if (IsSearchActive &&
                !searchIsActive)
            {
                OnSearchEnded();
            }

            IsSearchActive = searchIsActive;
        }

        private TreeListView TreeListView => View as TreeListView;
        private bool IsSearchActive { get; set; }

        private void OnSearchStarted()
        {
            if (TreeListView == null) return;

            foreach (TreeListNode node in new TreeListNodeIterator(TreeListView.Nodes).Where(node => !node.IsExpanded && node.HasChildren))
                CollapsedNodes.Add(node);

            TreeListView.ExpandAllNodes();
        }

        private void OnSearchEnded()
        {
            foreach (TreeListNode node in CollapsedNodes)
                node.IsExpanded = false;

            CollapsedNodes.Clear();
        }
    }
}
