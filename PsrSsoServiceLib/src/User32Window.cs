using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using JalrotorWindowLib;

namespace PsrSsoServiceLib
{
    /// <summary>
    /// A top-level window as User32 reports it. WindowHash names the kind of window (program and
    /// window class), the same for every instance of it.
    /// </summary>
    public class User32Window
    {
        public IntPtr Handle { get; set; }
        public string Title { get; set; }
        public string ClassName { get; set; }
        public string ProcessName { get; set; }
        public string WindowHash { get; set; }
        public User32Window Parent { get; }

        public User32Window()
        {
        }

        /// <summary>
        /// Wraps a handle; title, class and process are read only when withDetails is set.
        /// </summary>
        public User32Window(IntPtr handle, bool withDetails, User32Window parent)
        {
            Handle = handle;
            Parent = parent;
            if (!withDetails) return;
            var details = FromHandle(handle);
            Title = details.Title;
            ClassName = details.ClassName;
            ProcessName = details.ProcessName;
            WindowHash = details.WindowHash;
        }

        public User32Rect WindowRect => User32.GetWindowRect(Handle, out var rect) ? rect : default;

        public static User32Window FromHandle(IntPtr handle)
        {
            var title = new StringBuilder(512);
            GetWindowText(handle, title, title.Capacity);
            var className = new StringBuilder(256);
            GetClassName(handle, className, className.Capacity);
            GetWindowThreadProcessId(handle, out uint processId);

            string processName;
            try
            {
                processName = Process.GetProcessById((int)processId).ProcessName;
            }
            catch (ArgumentException)
            {
                processName = string.Empty;
            }

            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(processName + "|" + className));
                return new User32Window
                {
                    Handle = handle,
                    Title = title.ToString(),
                    ClassName = className.ToString(),
                    ProcessName = processName,
                    WindowHash = BitConverter.ToString(hash).Replace("-", "")
                };
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder className, int maxCount);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);
    }
}
