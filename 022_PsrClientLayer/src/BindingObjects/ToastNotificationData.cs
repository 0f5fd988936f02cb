using System;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// A toast shown in the main window, published through CurrentSession.Aggregators; without
    /// ButtonText no button is shown, without ButtonAction the button only closes the toast.
    /// </summary>
    public class ToastNotificationData
    {
        public string NotificationText { get; set; }

        public NotificationType NotificationType { get; set; }

        public string ButtonText { get; set; }

        public Action ButtonAction { get; set; }
    }
}
