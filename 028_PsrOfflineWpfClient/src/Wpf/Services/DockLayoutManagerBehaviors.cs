using DevExpress.Mvvm;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Docking;
using TelneNia.Enums;
using PsrOfflineWpfClient.ViewModel.Base;
using PsrOfflineWpfClient.Wpf.DockingBase;
using PsrOfflineWpfClient.Wpf.Enums;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Services
{
    /// <summary>
    ///     The attached behavior for the <see cref="DockLayoutManager" />.
    /// </summary>
    public class DockLayoutManagerBehaviors : Behavior<DockLayoutManager>
    {
        #region Overrides

        /// <summary>
        ///     Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        /// <remarks>
        ///     Override this to hook up functionality to the AssociatedObject.
        /// </remarks>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Each handler attached here is removed in OnDetaching; keep the two lists in step.
            AssociatedObject.DockItemClosing += OnDockItemClosing;
            AssociatedObject.DockItemStartDocking += OnDockItemStartDocking;
        }

        /// <summary>
        ///     Called when the behavior is being detached from its AssociatedObject, but before it has actually
        ///     occurred.
        /// </summary>
        /// <remarks>
        ///     Override this to unhook functionality from the AssociatedObject.
        /// </remarks>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.DockItemClosing -= OnDockItemClosing;
            AssociatedObject.DockItemStartDocking -= OnDockItemStartDocking;
        }

        private void OnDockItemClosing(object sender, ItemCancelEventArgs e)
        {
            // Items without a PanelViewModel return before Cancel is set, so the dock manager
            // closes them itself.
            var panelViewModel = (e.Item as FrameworkElement)?.DataContext as PanelViewModel;
            if (panelViewModel == null)
            {
                return;
            }

            // The same applies when the manager's DataContext is not a BaseModuleViewModel.
            var viewModel = AssociatedObject.DataContext as BaseModuleViewModel;
            if (viewModel == null)
            {
                return;
            }

            var documentViewModel = panelViewModel as DocumentViewModel;
            // Non-document panels and documents not being edited close without asking. An edited
            // document closes only when AskIfDocumentClosingIsAllowed returns true, otherwise it
            // stays open.
            if (documentViewModel == null || !documentViewModel.IsEditing || viewModel.AskIfDocumentClosingIsAllowed())
            {
                panelViewModel.IsVisible = false;
                viewModel.ClosePanel(panelViewModel);

                var panel = e.Item as DocumentPanel;
                if (panel != null)
                {
                    // Clearing DataContext and Content stops the closed panel from holding the
                    // view model and its view.
                    panel.DataContext = null;
                    panel.Content = null;
                }
            }

            // Cancel is set on both paths, so the dock manager never removes the item here;
            // removal goes through ClosePanel.
            e.Handled = true;
            e.Cancel = true;
        }

        /// <summary>
        ///     Cancels docking for items that are not allowed to float
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnDockItemStartDocking(object sender, ItemCancelEventArgs e)
        {
            // Only an explicit false cancels, so items left at their default can start docking.
            if (e.Item.AllowFloat == false)
            {
                e.Cancel = true;
            }
        }

        #endregion Overrides
    }
}
