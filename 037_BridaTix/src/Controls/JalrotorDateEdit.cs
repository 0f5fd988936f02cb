/*
 * Date editor that always sets the DateTimeAdvancingCaret mask when constructed.
 */
using DevExpress.Xpf.Editors;

namespace BridaTix.Controls
{
    public class JalrotorDateEdit : DateEdit
    {
        public JalrotorDateEdit()
        {
            MaskType = MaskType.DateTimeAdvancingCaret;
        }
    }
}
