using System.Drawing;
using PsrWpfClient.Utils.DesktopDrawer;

namespace PsrWpfClient.Utils {
    /// <summary>
    /// Draws frames on the desktop, outside any window (used to show the window picked for SSO).
    /// </summary>
    public static class DesktopDrawHelper {
        /// <summary>
        /// The frame's edges are always 3 pixels thick (see UnfilledDesktopRectangle).
        /// </summary>
        public static UnfilledDesktopRectangle DrawUnfilledRectangle(Rectangle position, int borderThickness) {
            var rectangle = new UnfilledDesktopRectangle();
            rectangle.SetPosition(position);
            return rectangle;
        }
    }
}
