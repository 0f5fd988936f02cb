/*
 * Flow layout control with drag scrolling turned off from construction onward.
 */
using DevExpress.Xpf.LayoutControl;

namespace BridaTix.Controls
{
    public class JalrotorFlowLayoutControl : FlowLayoutControl
    {
        public JalrotorFlowLayoutControl()
        {
            DragScrolling = false;
        }
    }
}
