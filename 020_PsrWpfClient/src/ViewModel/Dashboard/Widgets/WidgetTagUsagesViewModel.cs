using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Chart widget over the WidgetTagUsagesModel.
    /// </summary>
    public class WidgetTagUsagesViewModel : WidgetViewModelBase
    {
        public WidgetTagUsagesViewModel(DashboardViewModel dashboardViewModel) : base(WidgetType.WidgetTagUsagesViewModel)
        {
            Model = new WidgetTagUsagesModel(new WidgetTagSettings());
            AddTabDocumentOptions(dashboardViewModel);
        }

        public WidgetTagUsagesModel Model { get; }

        public override void Initialize() => Model.Initialize(exception =>
        {
            if (exception != null)
                ExceptionNotificationHelper.ShowMessage(exception);
        });
    }
}
