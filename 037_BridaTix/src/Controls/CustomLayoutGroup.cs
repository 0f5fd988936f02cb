/*
 * Layout group with drag scrolling off whose group boxes are CustomGroupBox, so clicking a title's
 * text collapses or expands it.
 */
using DevExpress.Xpf.LayoutControl;

namespace BridaTix.Controls
{
    public class CustomLayoutGroup : LayoutGroup
    {
        public CustomLayoutGroup()
        {
            DragScrolling = false;
        }

        protected override GroupBox CreateGroupBox()
        {
            return new CustomGroupBox();
        }
    }
}
