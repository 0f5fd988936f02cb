// Stands in for DevExpress (DevExpress.Mvvm): the notification service a view offers its view model.
using System.Threading.Tasks;

namespace DevExpress.Mvvm
{
    public enum NotificationResult
    {
        Activated,
        TimedOut
    }

    public interface INotification
    {
        Task<NotificationResult> ShowAsync();
    }

    public interface INotificationService
    {
        INotification CreatePredefinedNotification(string text1, string text2, string text3);
    }
}
