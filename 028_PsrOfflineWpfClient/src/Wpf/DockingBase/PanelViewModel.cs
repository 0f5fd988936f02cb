using System.Windows;

namespace PsrOfflineWpfClient.Wpf.DockingBase
{
    /// <summary>
    /// Docked panel state held as dependency properties so layout items can bind to it.
    /// </summary>
    public class PanelViewModel : DependencyObject
    {
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register("IsVisible", typeof(bool), typeof(PanelViewModel));

        public bool IsVisible
        {
            get => (bool)GetValue(IsVisibleProperty);
            set => SetValue(IsVisibleProperty, value);
        }
    }
}
