/*
 * Layout group that turns off drag scrolling and keyboard focus, the same two settings
 * JalrotorLayoutControl applies.
 */
using System.Windows.Controls;
using DevExpress.Xpf.LayoutControl;

namespace BridaTix.Controls
{
    public class JalrotorLayoutGroup : DevExpress.Xpf.LayoutControl.LayoutGroup
    {
        #region Constructors

        public JalrotorLayoutGroup()
        {
            DragScrolling = false;
            Focusable = false;
        }

        #endregion //Constructors
    }
}
