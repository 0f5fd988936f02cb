using System.Windows;
using System.Windows.Media;

namespace JalrotorRecordingLib.Extensions
{
    /// <summary>
    /// Size of an element in device pixels (its WPF size times the screen scaling).
    /// </summary>
    public static class FrameworkElementExtensions
    {
        public static int GetTransformedWidth(this FrameworkElement element)
        {
            return (int)(element.ActualWidth * GetTransform(element).M11);
        }

        public static int GetTransformedHeight(this FrameworkElement element)
        {
            return (int)(element.ActualHeight * GetTransform(element).M22);
        }

        private static Matrix GetTransform(Visual visual)
        {
            return PresentationSource.FromVisual(visual)?.CompositionTarget?.TransformToDevice ?? Matrix.Identity;
        }
    }
}
