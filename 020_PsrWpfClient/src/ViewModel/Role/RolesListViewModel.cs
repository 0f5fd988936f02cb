using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using WelroDex;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Role
{
    /// <summary>
    /// Tab listing the roles of a filter, with its reading area.
    /// </summary>
    public class RolesListViewModel : PsrDataListViewModelBase<RoleListModel>
    {
        public RolesListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new RoleListModel(filter), OptionDefaults.RoleUiOrientation, "RoleUiGridWidth")
        {
        }

        protected override Task LoadModel() => Model.LoadRoles(null);

        public override string GetDefaultTabTitle() => RolesModuleResource.AllRoles;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedRoleModels.Select(r => (JalrotorData)r.Role).ToList();
    }
}
