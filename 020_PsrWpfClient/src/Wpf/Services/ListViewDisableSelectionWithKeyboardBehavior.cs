/*
 * Blocks all keyboard input to a ListView by handling every PreviewKeyDown, so arrow keys and
 * similar keys cannot change its selection.
 */
using System.Windows.Controls;
using System.Windows.Input;
using BridaTix.Controls;


namespace PsrWpfClient.Wpf.Services
{
    /// <summary>
    ///     Disable selection with keyboard
    /// </summary>
    public class ListViewDisableSelectionWithKeyboardBehavior : PsrBehavior<ListView>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewKeyDown += OnPreviewKeyDown;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.PreviewKeyDown -= OnPreviewKeyDown;
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking the tunneling event handled also stops the bubbling KeyDown for the ListView
            // and its children, text boxes included.
            e.Handled = true;
        }
    }
}
