using System.Linq;
using PsrClientLayer.Enums;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.DiscoveryService
{
    /// <summary>
    /// Module of the discovered accounts: its one list opens when the module is shown.
    /// </summary>
    public class DiscoveryServiceModuleViewModel : BaseModuleViewModel
    {
        public DiscoveryServiceModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }

        public override ModuleType ModuleName => ModuleType.DiscoveryService;

        protected override void ShowList()
        {
            if (GetListViewBaseModel() == null)
                AddDocument(ModuleType.DiscoveryService.ToString(), new DiscoveryServiceListViewModel(this, MainWindowActions));
        }

        protected override void ShowDashboard() => ShowList();

        public override PsrListViewModelBase GetListViewBaseModel()
        {
            return ActiveDocument?.Content as DiscoveryServiceListViewModel ?? Documents.Select(d => d.Content).OfType<DiscoveryServiceListViewModel>().FirstOrDefault();
        }
    }
}
