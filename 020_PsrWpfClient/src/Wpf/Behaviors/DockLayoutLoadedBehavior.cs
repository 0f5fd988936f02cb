using System.Windows;
using DevExpress.Xpf.Docking;
using BridaTix.Controls;
using PsrWpfClient.ViewModel.Dashboard;

namespace PsrWpfClient.Wpf.Behaviors
{
    /// <summary>
    /// Hands the dashboard's dock manager to DashboardViewModel.LoadedCommand once it has loaded, so
    /// the stored layout and widgets are restored and Save can write the layout back.
    /// </summary>
    public class DockLayoutLoadedBehavior : PsrBehavior<DockLayoutManager>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            (AssociatedObject.DataContext as DashboardViewModel)?.LoadedCommand.Execute(AssociatedObject);
        }
    }
}
