// Stand-in for Hardcodet.NotifyIcon.Wpf (TaskbarIcon): the tray icon. It hands its work on to
// System.Windows.Forms.NotifyIcon (icon, tooltip, balloon tips) and opens its WPF ContextMenu on a right click.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Windows.Markup;
using Forms = System.Windows.Forms;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        private const int BalloonTimeout = 5000;

        private readonly Forms.NotifyIcon _notifyIcon = new Forms.NotifyIcon();

        public TaskbarIcon()
        {
            _notifyIcon.MouseUp += OnNotifyIconMouseUp;
        }

        public System.Drawing.Icon Icon
        {
            get => _notifyIcon.Icon;
            set
            {
                _notifyIcon.Icon = value;
                _notifyIcon.Visible = value != null;
            }
        }

        public string ToolTipText
        {
            get => _notifyIcon.Text;
            // NotifyIcon takes at most 63 characters.
            set => _notifyIcon.Text = value != null && value.Length > 63 ? value.Substring(0, 63) : value;
        }

        /// <summary>
        /// NotifyIcon shows no icon of the caller's own in a balloon; the tray icon stands for it.
        /// </summary>
        public void ShowBalloonTip(string title, string message, System.Drawing.Icon customIcon, bool largeIcon = false)
        {
            _notifyIcon.ShowBalloonTip(BalloonTimeout, title, message, Forms.ToolTipIcon.None);
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
            // BalloonIcon and ToolTipIcon list None, Info, Warning, Error in the same order.
            _notifyIcon.ShowBalloonTip(BalloonTimeout, title, message, (Forms.ToolTipIcon)symbol);
        }

        public void Dispose()
        {
            _notifyIcon.Visible = false;
            _notifyIcon.Dispose();
        }

        private void OnNotifyIconMouseUp(object sender, Forms.MouseEventArgs e)
        {
            if (e.Button != Forms.MouseButtons.Right || ContextMenu == null) return;

            ContextMenu.Placement = PlacementMode.MousePoint;
            ContextMenu.IsOpen = true;

            // The menu's popup window must be in the foreground, or a click elsewhere does not close it.
            if (PresentationSource.FromVisual(ContextMenu) is HwndSource source)
                SetForegroundWindow(source.Handle);
        }

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
