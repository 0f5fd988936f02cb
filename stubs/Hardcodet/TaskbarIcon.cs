// Stand-in for Hardcodet.NotifyIcon.Wpf (TaskbarIcon): the tray icon element that MainWindow.xaml places; shows nothing here.
using System;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://www.hardcodet.net/taskbar", "Hardcodet.Wpf.TaskbarNotification")]

namespace Hardcodet.Wpf.TaskbarNotification
{
    public class TaskbarIcon : FrameworkElement, IDisposable
    {
        public System.Drawing.Icon Icon { get; set; }

        public string ToolTipText { get; set; }

        public void ShowBalloonTip(string title, string message, System.Drawing.Icon customIcon, bool largeIcon = false)
        {
        }

        public void ShowBalloonTip(string title, string message, BalloonIcon symbol)
        {
        }

        public void Dispose()
        {
        }
    }
}
