using System;
using BridaTix.Ribbon;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Editor tab of an organisation unit group: read-only until Edit, written back by Save, reset by Discard.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit", "GroupRights")]
    public class GroupEditViewModel : OrganisationUnitEditDocumentViewModel<JalrotorOrganisationUnitGroup, OrganisationUnitGroupModel>
    {
        public GroupEditViewModel(JalrotorOrganisationUnitGroup organisationUnitGroup, Guid parentId, IDocumentOperations documentOperations)
            : base(new OrganisationUnitGroupModel(organisationUnitGroup, parentId), documentOperations)
        {
        }

        [PsrRibbonItem("GroupEdit", "Edit", "ImageOrganisationUnitGroupEdit")]
        public void EditOrganisationUnit() => Edit();

        [PsrRibbonItem("GroupEdit", "Save", "ImageOrganisationUnitGroupCheck", 0, true, KeyGesture = "CTRL+S")]
        public void SaveOrganisationUnit() => Save();

        [PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            Model.Undo();
            IsOrganisationUnitChanged = false;
        }

        [PsrRibbonItem("GroupRights", "Rights", "ImageReleaseMulti")]
        public void OpenRights() => ShowRights();
    }
}
