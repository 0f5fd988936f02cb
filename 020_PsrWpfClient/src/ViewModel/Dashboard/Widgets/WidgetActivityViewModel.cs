using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Shows the logbook activity matching the widget's filter.
    /// </summary>
    public class WidgetActivityViewModel : WidgetViewModelBase
    {
        public WidgetActivityViewModel(ListFilter filter, DashboardViewModel dashboardViewModel, IDocumentOperations documentOperations)
            : base(WidgetType.WidgetActivityViewModel)
        {
            Model = new LogbookListModel(App.Client.SessionId) { Filter = filter };
            AddTabDocumentOptions(filter, dashboardViewModel, documentOperations);
        }

        public LogbookListModel Model { get; }

        public override void Initialize() => Model.LoadAllLogbookEntries(null);

        public override void Dispose()
        {
            base.Dispose();
            Model.Dispose();
        }
    }
}
