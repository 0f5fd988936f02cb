using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace BridaTix.Windows
{
    /// <summary>
    /// Topmost tool window of the on-screen keyboard; it is never activated (WS_EX_NOACTIVATE), so
    /// the keys it sends go to the window the user was typing in.
    /// </summary>
    public class OnScreenKeyboardWindow : Window
    {
        private const int GwlExStyle = -20;
        private const int WsExNoActivate = 0x08000000;

        public OnScreenKeyboardWindow()
        {
            Topmost = true;
            ShowActivated = false;
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            SourceInitialized += (sender, args) =>
            {
                var handle = new WindowInteropHelper(this).Handle;
                SetWindowLong(handle, GwlExStyle, GetWindowLong(handle, GwlExStyle) | WsExNoActivate);
            };
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }
}
