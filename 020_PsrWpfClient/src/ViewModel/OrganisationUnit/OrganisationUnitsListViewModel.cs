using System;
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

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Tab listing the organisation units of a filter, with its reading area.
    /// </summary>
    public class OrganisationUnitsListViewModel : PsrDataListViewModelBase<OrganisationUnitsListModel>
    {
        public OrganisationUnitsListViewModel(ListFilter filter, IBaseModuleActions baseModuleActions, IDocumentOperations documentOperations, IMainWindowActions mainWindowActions)
            : base(new OrganisationUnitsListModel(filter), OptionDefaults.OrganisationUiUnitOrientation, "OrganisationUnitUiGridWidth", documentOperations, mainWindowActions,
                JalrotorEntityObjectType.EntityObjectTypeGroup, m => m.SelectedOrganisationUnits)
        {
            SetPreview(quickView => new OrganisationUnitPreviewViewModel(documentOperations, quickView));
        }

        protected override bool CanCreateNew => true;

        protected override bool CanDelete => true;

        protected override string NewEditorTitle => OrganisationUnitsListViewResource.Group;

        /// <summary>
        /// New opens an empty group, the default new unit action of the client settings (NewGroup).
        /// </summary>
        protected override PsrViewModelBase CreateNewEditor() => new GroupEditViewModel(new JalrotorOrganisationUnitGroup(), Guid.Empty, DocumentOperations);

        protected override void DeleteData(JalrotorData data) => Model.DeleteOrganisationUnit(data.Id);

        protected override JalrotorEntityObjectType GetObjectType(JalrotorData data) =>
            data is JalrotorOrganisationUnitUser ? JalrotorEntityObjectType.EntityObjectTypeUser : JalrotorEntityObjectType.EntityObjectTypeGroup;

        protected override Task LoadModel() => Model.Load();

        public override string GetDefaultTabTitle() => OrganisationUnitsModuleResource.OrganisationUnits;

        protected override IList<JalrotorData> GetSelectedData() => Model.SelectedOrganisationUnits.Cast<JalrotorData>().ToList();
    }
}
