using System.Windows.Input;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Shows the notification of an action unless the user's ShowNotification option for it is off;
    /// activating the notification runs the command.
    /// </summary>
    public static class PsrNotificationHelper
    {
        public static void ShowNotification(SessionId sessionId, PsrAction action, PsrActionType actionType, string message, ICommand command = null)
        {
            if (!new ShowNotificationOptionHelper().ShouldShowNotification(sessionId, action, actionType))
            {
                return;
            }

            App.Client.ShowNotification(message, command);
        }
    }
}
