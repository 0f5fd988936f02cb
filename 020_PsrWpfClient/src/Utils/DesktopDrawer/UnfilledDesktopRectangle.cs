/*
 * Draws a rectangle outline on the desktop using four filled rectangle windows, one per edge, each
 * 3 pixels thick. SetPosition lays the edges along the given bounds, ContainsHandle tells whether
 * a handle belongs to one of the edges, and Destroy closes all four windows.
 */
using System;
using System.Drawing;

namespace PsrWpfClient.Utils.DesktopDrawer {
    public class UnfilledDesktopRectangle {
        private FilledDesktopRectangle _left;
        private FilledDesktopRectangle _right;
        private FilledDesktopRectangle _top;
        private FilledDesktopRectangle _bottom;

        public UnfilledDesktopRectangle() {
            _left = new FilledDesktopRectangle();
            _right = new FilledDesktopRectangle();
            _top = new FilledDesktopRectangle();
            _bottom = new FilledDesktopRectangle();
        }

        public void SetPosition(Rectangle position) {
            const int borderThickness = 3;
            _left.SetPosition(new Rectangle(position.X, position.Y, borderThickness, position.Height));
            // The right edge sits inside the bounds: for X=100 and Width=50 it covers x 147 to
            // 149. The bottom edge is placed the same way.
            _right.SetPosition(new Rectangle(position.X + position.Width - borderThickness, position.Y, borderThickness,
                position.Height));
            // The top and bottom edges span the full width, so at the corners they overlap the
            // left and right edges.
            _top.SetPosition(new Rectangle(position.X, position.Y, position.Width, borderThickness));
            _bottom.SetPosition(new Rectangle(position.X, position.Y + position.Height - borderThickness, position.Width,
                borderThickness));
        }

        public bool ContainsHandle(IntPtr hwnd) {
            return _left.Hwnd == hwnd || _right.Hwnd == hwnd || _top.Hwnd == hwnd || _bottom.Hwnd == hwnd;
        }

        public void Destroy() {
            _left.Destroy();
            _right.Destroy();
            _top.Destroy();
            _bottom.Destroy();
        }
    }
}
