/*
 * Search box that stops key presses made with any modifier held, and the Return key, before the
 * base control sees them.
 */
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;

namespace BridaTix.Controls
{
    public class JalrotorSearchControl : SearchControl
    {
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (!ModifierKeysHelper.NoModifiers(ModifierKeysHelper.GetKeyboardModifiers(e)))
                return;

            if (e.Key == Key.Return)
                return;

            base.OnPreviewKeyDown(e);
        }
    }
}
