using System.Threading.Tasks;
using System.Windows.Input;
using DevExpress.Mvvm;

namespace BridaTix.Controls
{
    /// <summary>
    /// Shows a message as a notification of the given service; a click on it runs the command.
    /// Without a service nothing is shown.
    /// </summary>
    public static class Win8NotificationDialog
    {
        public static void Show(INotificationService notificationService, string message, ICommand command = null)
        {
            var notification = notificationService?.CreatePredefinedNotification(message, null, null);
            notification?.ShowAsync().ContinueWith(task =>
            {
                if (task.Result == NotificationResult.Activated && command?.CanExecute(null) == true)
                {
                    command.Execute(null);
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
