using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Chart widget over the WidgetPasswordQualityModel.
    /// </summary>
    public class WidgetPasswordQualityViewModel : WidgetViewModelBase
    {
        public WidgetPasswordQualityViewModel(DashboardViewModel dashboardViewModel, IDocumentOperations documentOperations) : base(WidgetType.WidgetPasswordQualityViewModel)
        {
            Model = new WidgetPasswordQualityModel(new WidgetPasswordQualitySettings());
            AddTabDocumentOptions(dashboardViewModel, documentOperations);
        }

        public WidgetPasswordQualityModel Model { get; }

        public override void Initialize() => Model.Initialize(exception =>
        {
            if (exception != null)
                ExceptionNotificationHelper.ShowMessage(exception);
        });
    }
}
