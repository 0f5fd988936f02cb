// Stands in for DevExpress (DevExpress.Mvvm.UI.NotificationService): a notification shown as a plain WPF toast window.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace DevExpress.Mvvm.UI
{
    /// <summary>
    /// Shows each notification as a small window at the bottom right of the work area. The window shows
    /// what createContent makes of the text (the text itself without it), so a view model is shown
    /// through its implicit template.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private static readonly TimeSpan Duration = TimeSpan.FromSeconds(6);
        private readonly Func<string, object> _createContent;

        public NotificationService(Func<string, object> createContent = null)
        {
            _createContent = createContent;
        }

        public INotification CreatePredefinedNotification(string text1, string text2, string text3)
        {
            var text = string.Join(Environment.NewLine, new[] { text1, text2, text3 }).Trim();
            return new ToastNotification(_createContent != null ? _createContent(text) : text, Duration);
        }

        private class ToastNotification : INotification
        {
            private readonly object _content;
            private readonly TimeSpan _duration;

            public ToastNotification(object content, TimeSpan duration)
            {
                _content = content;
                _duration = duration;
            }

            /// <summary>
            /// Activated when the user clicks the toast, TimedOut when it closes by itself.
            /// </summary>
            public Task<NotificationResult> ShowAsync()
            {
                var result = new TaskCompletionSource<NotificationResult>();
                var window = new Window
                {
                    Content = _content,
                    WindowStyle = WindowStyle.None,
                    ResizeMode = ResizeMode.NoResize,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ShowInTaskbar = false,
                    ShowActivated = false,
                    Topmost = true,
                    MinWidth = 300,
                    Padding = new Thickness(12)
                };
                var timer = new DispatcherTimer { Interval = _duration };
                window.MouseLeftButtonUp += (sender, args) =>
                {
                    result.TrySetResult(NotificationResult.Activated);
                    window.Close();
                };
                timer.Tick += (sender, args) => window.Close();
                window.Closed += (sender, args) =>
                {
                    timer.Stop();
                    result.TrySetResult(NotificationResult.TimedOut);
                };
                window.Loaded += (sender, args) =>
                {
                    window.Left = SystemParameters.WorkArea.Right - window.ActualWidth;
                    window.Top = SystemParameters.WorkArea.Bottom - window.ActualHeight;
                };
                window.Show();
                timer.Start();
                return result.Task;
            }
        }
    }
}
