/*
 * Ribbon whose IsOfflineMode switch decides visibility coercion. While it is false, visibility
 * values pass through unchanged; while it is true, the base ribbon coercion applies.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;

namespace BridaTix.Controls
{
    public class JalrotorRibbonControl : RibbonControl
    {
        private bool _isOfflineMode = false;

        public bool IsOfflineMode
        {
            get => _isOfflineMode;
            set => _isOfflineMode = value;
        }

        protected override object CoerceVisibility(object value)
        {
            if (this.IsOfflineMode == false) return value;
            return base.CoerceVisibility(value);
        }
    }
}
