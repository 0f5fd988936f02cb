using System.Drawing;
using System.Runtime.InteropServices;

namespace JalrotorWindowLib
{
    /// <summary>
    /// A window rectangle in screen coordinates, laid out as the Win32 RECT.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct User32Rect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public User32Rect(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        public Rectangle ToRectangle() => new Rectangle(Left, Top, Width, Height);
    }
}
