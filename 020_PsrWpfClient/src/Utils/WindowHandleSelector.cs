/*
 * Tracks the top-level window under the mouse and outlines it with a 3-pixel desktop frame. Each
 * UpdateMousePosition resolves the root window at the point and moves the frame to that window's
 * bounds. GetCurrentHandle returns the last window that was framed, and Destroy removes the frame.
 */
using System;
using System.Drawing;
using JalrotorWindowLib;
using PsrSsoServiceLib;

namespace PsrWpfClient.Utils {
    public class WindowHandleSelector {
        private readonly DesktopDrawer.UnfilledDesktopRectangle _frame;
        private IntPtr _currentHandle;
        private Point _currentPosition;

        public WindowHandleSelector() {
            _frame = DesktopDrawHelper.DrawUnfilledRectangle(new Rectangle(0, 0, 0, 0), 3);
        }

        public void UpdateMousePosition(Point mousePos) {
            // An unchanged position returns early, which skips a window lookup on every repeated
            // mouse event.
            if (_currentPosition.Equals(mousePos))
                return;

            _currentPosition = mousePos;
            var hwnd = User32.GetAncestor(User32.WindowFromPoint(mousePos.X, mousePos.Y), User32.GA_ROOT);

            if (hwnd == _currentHandle)
                return;

            // Skipping the frame's own edge windows keeps the selection from switching to the
            // outline drawn around the current window.
            if (_frame.ContainsHandle(hwnd))
                return;

            _currentHandle = hwnd;
            var position = new User32Window(_currentHandle, false, null).WindowRect.ToRectangle();
            _frame.SetPosition(position);
        }

        public IntPtr GetCurrentHandle() {
            return _currentHandle;
        }

        /// <summary>
        /// Removes the frame's windows; called on the thread that created the selector.
        /// </summary>
        public void Destroy() {
            _frame.Destroy();
        }
    }
}
