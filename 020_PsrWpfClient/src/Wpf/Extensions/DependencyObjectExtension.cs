using System.Windows;
using System.Windows.Media;

namespace PsrWpfClient.Wpf.Extensions
{
    /// <summary>
    /// Extension methods for walking up the WPF element tree.
    /// </summary>
    public static class DependencyObjectExtension
    {
        /// <summary>
        /// Finds a Parent of a given item on the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of the queried item.</typeparam>
        /// <param name="element">A direct or indirect child of the queried item.</param>
        /// <returns>The first parent item that matches the submitted type parameter.
        /// If not matching item can be found, a null reference is being returned.</returns>
        public static T GetParentOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            var type = typeof(T);
            if (element == null)
                return default(T);

            var parent = VisualTreeHelper.GetParent(element);

            // Workaround for ToolTip behaviour
            if (parent == null && ((FrameworkElement)element).Parent != null)
                parent = ((FrameworkElement)element).Parent;

            if (parent == null)
                return default(T);

            // Matches T itself or any subclass; otherwise the search recurses upward until the
            // root is reached.
            if (parent.GetType() == type || parent.GetType().IsSubclassOf(type))
                return parent as T;
            return parent.GetParentOfType<T>();
        }
    }
}
