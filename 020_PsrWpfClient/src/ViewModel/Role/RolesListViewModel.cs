using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AlleLio.Language;
using AlleRo;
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
            : base(new RoleListModel(filter), OptionDefaults.RoleUiOrientation, "RoleUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeRole, m => m.SelectedRoleModels)
        {
            SetPreview(quickView => new RolePreviewViewModel(documentOperations, quickView));
        }

        protected override bool CanCreateNew => true;

        protected override bool CanDelete => true;

        protected override string NewEditorTitle => EditRoleViewResource.NewRole;

        protected override PsrViewModelBase CreateNewEditor() => new EditRoleViewModel(DocumentOperations);

        protected override void DeleteData(JalrotorData data) => Model.DeleteRole(data.Id);

        protected override Task LoadModel() => Model.LoadRoles(null);

        public override string GetDefaultTabTitle() => RolesModuleResource.AllRoles;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedRoleModels.Select(r => (JalrotorData)r.Role).ToList();
    }
}
