using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Bars;

namespace PSRClient.Helpers
{
    /// <summary>
    /// Scales popups that DevExpress opens outside the scaled main window (column chooser, context
    /// menus) by the application's UI scale.
    /// </summary>
    public static class WindowScalingHelper
    {
        public static void SetScaleForGridColumnChooser(DependencyObject columnChooser, double scale)
        {
            if (columnChooser is FrameworkElement element)
            {
                element.LayoutTransform = new ScaleTransform(scale, scale);
            }
        }

        public static void SetScaleForContextMenu(BarPopupBorderControl popupBorderControl, double scale)
        {
            popupBorderControl.LayoutTransform = new ScaleTransform(scale, scale);
        }
    }
}
