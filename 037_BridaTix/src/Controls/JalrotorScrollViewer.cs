/*
 * Scroll viewer that cannot take keyboard focus.
 */
using System.Windows.Controls;

namespace BridaTix.Controls
{
    public class JalrotorScrollViewer : ScrollViewer
    {
        public JalrotorScrollViewer()
        {
            this.Focusable = false;
        }
    }
}
