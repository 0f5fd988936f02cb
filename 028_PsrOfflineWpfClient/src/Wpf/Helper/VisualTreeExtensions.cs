using System.Windows;
using System.Windows.Media;

namespace PsrOfflineWpfClient.Wpf.Helper
{
    /// <summary>
    /// Walks up the visual tree.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest visual ancestor of type T, or null when there is none.
        /// </summary>
        public static T GetVisualParent<T>(this DependencyObject element) where T : DependencyObject
        {
            var parent = VisualTreeHelper.GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            return parent as T;
        }
    }
}
