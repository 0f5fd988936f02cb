/*
 * Shows a modal dialog around a data context and returns a nullable bool as the result.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace PsrWpfClient.Wpf.Interfaces
{
    public interface IUiWindowDialogService
    {
        /// <summary>
        /// Defaults are a size of 0 and minimums of 0, maximums of 1300 by 900, a 3D border style,
        /// and title and icon shown.
        /// </summary>
        bool? ShowDialog(string title, object datacontext, int width = 0, int height = 0, bool allowResize = false, bool showTitle = true, bool showIcon = true, WindowStyle windowStyle = WindowStyle.ThreeDBorderWindow, int minWidth = 0, int minHeight = 0, Action onSpaceKeyHeld = null, Brush backgroundColor = null, bool onSpaceClose = false, Window owner = null, int maxWidth = 1300, int maxHeight = 900);
    }
}
