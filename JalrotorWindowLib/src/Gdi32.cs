using System;
using System.Runtime.InteropServices;

namespace JalrotorWindowLib
{
    public static class Gdi32
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateSolidBrush(uint color);
    }
}
