using PsrClientLayer.Models;
using QuaveVia.PsrService;
using AlleRo;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Dashboard;
using PsrWpfClient.ViewModel.Dashboard.Widgets;
using System.Linq;

namespace PsrWpfClient.ViewModel.Notifications
{
    /// <summary>
    /// Dashboard widget listing the notifications raised for the object types of its filter.
    /// </summary>
    public class ObjectNotificationsViewModel : WidgetViewModelBase
    {
        public ObjectNotificationsViewModel(ListFilter filter, DashboardViewModel dashboardViewModel, IDocumentOperations documentOperations)
            : base(WidgetType.ObjectNotificationsViewModel)
        {
            Filter = filter;
            AddTabDocumentOptions(filter, dashboardViewModel, documentOperations);
        }

        public ListFilter Filter { get; }

        public AddRangeObservableCollection<NotificationModel> Notifications { get; } = new AddRangeObservableCollection<NotificationModel>();

        public override async void Initialize()
        {
            try
            {
                var alerts = await System.Threading.Tasks.Task.Run(() => NotificationModel.GetTriggerAlerts(App.Client.SessionId, Filter)?.ToList());
                Notifications.Clear();
                if (alerts != null)
                    Notifications.AddRange(alerts.Select(a => new NotificationModel(a)));
            }
            catch (System.Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }
    }
}
