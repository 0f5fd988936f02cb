using System.Linq;
using AlleLio.Language;
using PsrClientLayer.Enums;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Applications
{
    /// <summary>
    /// Module for applications: one list tab of all applications.
    /// </summary>
    public class ApplicationsModuleViewModel : BaseModuleViewModel
    {
        public ApplicationsModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }

        public override ModuleType ModuleName => ModuleType.Applications;

        protected override void ShowList()
        {
            if (GetApplicationsList() == null)
                AddDocument(ApplicationsListViewResource.All, new ApplicationsListViewModel(new ListFilter(), this, MainWindowActions));
        }

        protected override void ShowDashboard() => ShowList();

        public override PsrListViewModelBase GetListViewBaseModel() => GetApplicationsList();

        public ApplicationsListViewModel GetApplicationsList()
        {
            return ActiveDocument?.Content as ApplicationsListViewModel ?? Documents.Select(d => d.Content).OfType<ApplicationsListViewModel>().FirstOrDefault();
        }
    }
}
