using DevExpress.Xpf.Editors;

namespace BridaTix.Controls
{
    /// <summary>
    /// A combo box edit that sets some common properties that all use
    /// </summary>
    public class JalrotorComboBoxEdit : ComboBoxEdit
    {
        /// <summary>
        /// Creates a combo box edit and  sets various properties
        /// </summary>
        public JalrotorComboBoxEdit()
        {
            // Null input is refused, unknown values are rejected, and the mouse wheel cannot
            // change the selection by accident.
            SetValue(AllowNullInputProperty, false);
            SetValue(AllowRejectUnknownValuesProperty, true);
            SetValue(AllowSpinOnMouseWheelProperty, false);
        }
    }
}
