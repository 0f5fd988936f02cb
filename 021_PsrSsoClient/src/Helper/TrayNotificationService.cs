using System;
using System.Threading.Tasks;
using DevExpress.Mvvm;

namespace PsrSsoClient.Helper
{
    /// <summary>
    /// The agent's notifications: each is shown as a balloon tip of its tray icon.
    /// </summary>
    public class TrayNotificationService : INotificationService
    {
        private readonly Action<string> _showBalloon;

        public TrayNotificationService(Action<string> showBalloon)
        {
            _showBalloon = showBalloon;
        }

        public INotification CreatePredefinedNotification(string text1, string text2, string text3)
        {
            return new TrayNotification(() => _showBalloon(text1));
        }

        private class TrayNotification : INotification
        {
            private readonly Action _show;

            public TrayNotification(Action show)
            {
                _show = show;
            }

            public Task<NotificationResult> ShowAsync()
            {
                _show();
                return Task.FromResult(NotificationResult.TimedOut);
            }
        }
    }
}
