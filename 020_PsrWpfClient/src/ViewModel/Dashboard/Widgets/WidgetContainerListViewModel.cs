using PsrClientLayer.Models;
using QuaveVia.PsrService;
using AlleRo;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.Dashboard.Widgets
{
    /// <summary>
    /// Lists the passwords matching the widget's filter.
    /// </summary>
    public class WidgetContainerListViewModel : WidgetViewModelBase
    {
        private readonly BaseModuleModel _model = new BaseModuleModel();

        public WidgetContainerListViewModel(ContainerListFilter filter, DashboardViewModel dashboardViewModel, IDocumentOperations documentOperations)
            : base(WidgetType.WidgetContainerListViewModel)
        {
            Filter = filter;
            AddTabDocumentOptions(filter, dashboardViewModel, documentOperations);
        }

        public ContainerListFilter Filter { get; }

        public AddRangeObservableCollection<JalrotorContainer> Containers { get; } = new AddRangeObservableCollection<JalrotorContainer>();

        public override async void Initialize()
        {
            try
            {
                var containers = await _model.LoadAsync(() => _model.GetContainers(JalrotorContainerType.ContainerPassword, Filter));
                Containers.Clear();
                if (containers != null)
                    Containers.AddRange(containers);
            }
            catch (System.Exception exception)
            {
                ExceptionNotificationHelper.ShowMessage(exception);
            }
        }
    }
}
