using BridaTix.Controls;
using System.Windows.Controls;
using System.Windows.Input;

namespace PsrWpfClient.Wpf.Services
{
    /// <summary>
    ///     Disable selection with mouse drag
    /// </summary>
    public class ListViewDisableDragSelectionBehaviors : PsrBehavior<ListView>
    {
        private bool _isMousePressed;

        /// <summary>
        /// Preview events tunnel, so these handlers run before the ListView's own handling of the
        /// same mouse input.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.PreviewMouseLeftButtonDown += OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp += OnPreviewMouseLeftButtonUp;
            AssociatedObject.PreviewMouseMove += OnPreviewMouseMove;
        }

        /// <summary>
        /// Unhook the same three handlers so the ListView holds no references to this behavior
        /// after detaching.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.PreviewMouseLeftButtonDown -= OnPreviewMouseLeftButtonDown;
            AssociatedObject.PreviewMouseLeftButtonUp -= OnPreviewMouseLeftButtonUp;
            AssociatedObject.PreviewMouseMove -= OnPreviewMouseMove;
        }

        /// <summary>
        /// PreviewMouseLeftButtonDown
        /// </summary>
        private void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // PreviewMouseLeftButtonDown is the first event to trigger when selection made by dragging mouse
            _isMousePressed = true;
        }

        /// <summary>
        ///PreviewMouseLeftButtonUp 
        /// </summary>
        private void OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Already selected item is getting diselected when mouse down event is triggered without dragging.
            // When mouse down event is triggered then mouse up event also immediately fires.
            // Property _isMousePressed when its value is True it means that drag is only performed, regardless if something is selected or not.
            _isMousePressed = true;
        }

        /// <summary>
        /// PreviewMouseMove
        /// </summary>
        private void OnPreviewMouseMove(object sender, MouseEventArgs e)
        {
            // The flag is only ever set to true in this class, so once any left button press or
            // release has been seen, every later mouse move releases capture.
            if (!_isMousePressed)
            {
                //When mouse move is triggered without pressing left button it does not mean that selection is performed by dragging so we quit the method.
                return;
            }

            var listView = sender as ListView;
            // Releasing mouse capture stops the ListView from following the pointer across items,
            // which is how a drag extends the selection. A sender that is not a ListView is
            // ignored.
            listView?.ReleaseMouseCapture();
        }
    }


}
