using PsrClientLayer.Models;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Chart widget over the WidgetOrganisationStatisticsModel.
    /// </summary>
    public class WidgetOrganisationStatisticsViewModel : WidgetViewModelBase
    {
        public WidgetOrganisationStatisticsViewModel(DashboardViewModel dashboardViewModel, IDocumentOperations documentOperations) : base(WidgetType.WidgetOrganisationUnitViewModel)
        {
            Model = new WidgetOrganisationStatisticsModel(new WidgetOrganisationUnitSettings());
            AddTabDocumentOptions(dashboardViewModel, documentOperations);
        }

        public WidgetOrganisationStatisticsModel Model { get; }

        public override void Initialize() => Model.Initialize(exception =>
        {
            if (exception != null)
                ExceptionNotificationHelper.ShowMessage(exception);
        });
    }
}
