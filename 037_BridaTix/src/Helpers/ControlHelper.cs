using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace BridaTix.Helpers
{
    public static class ControlHelper
    {
        /// <summary>
        /// All visual descendants of the given type, depth first.
        /// </summary>
        public static IEnumerable<T> FindVisualChildren<T>(this DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
                yield break;

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T match)
                    yield return match;

                foreach (var descendant in FindVisualChildren<T>(child))
                    yield return descendant;
            }
        }
    }
}
