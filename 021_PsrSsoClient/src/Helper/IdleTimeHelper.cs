using System;
using System.Runtime.InteropServices;

namespace PsrSsoClient.Helper
{
    /// <summary>
    /// Time since the user's last keyboard or mouse input, in milliseconds.
    /// </summary>
    public static class IdleTimeHelper
    {
        public static long GetIdleTime()
        {
            var info = new LastInputInfo { cbSize = (uint)Marshal.SizeOf(typeof(LastInputInfo)) };
            if (!GetLastInputInfo(ref info)) return 0;

            return unchecked((uint)Environment.TickCount - info.dwTime);
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LastInputInfo
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LastInputInfo info);
    }
}
