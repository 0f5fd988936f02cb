using System;
using System.Windows.Media;
using BridaTix.Ribbon;
using PsrClientLayer.Extensions;
using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.Wpf.Interfaces;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Editor tab of an organisation unit user: read-only until Edit, written back by Save, reset by Discard.
    /// </summary>
    [PsrRibbonPage("PageStart", 0, "GroupEdit", "GroupRights")]
    public class UserEditViewModel : OrganisationUnitEditViewModel<JalrotorOrganisationUnitUser>, IDocumentBase
    {
        public UserEditViewModel(JalrotorOrganisationUnitUser organisationUnitUser, Guid parentId, IDocumentOperations documentOperations)
            : this(new OrganisationUnitUserModel(organisationUnitUser, parentId), documentOperations)
        {
        }

        private UserEditViewModel(OrganisationUnitUserModel model, IDocumentOperations documentOperations) : base(model, documentOperations)
        {
            Model = model;
            UserCanWrite = IsNewOrganisationUnit || Model.OrganisationUnit.CheckRights(App.Client.SessionId, QuaveVia.PsrService.Rights.RightWrite);
        }

        public OrganisationUnitUserModel Model { get; }

        public ImageSource TabImage => null;

        public string DocumentId => Model.OrganisationUnit?.Id.ToString();

        public bool Prepare() => true;

        public void ActiveChanged(bool isActive)
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            DataHeaderViewModel.ChangeData(Model.OrganisationUnit);
            DataFooterViewModel.ChangeData(Model.OrganisationUnit);
        }

        public override void Refresh() => Initialize();

        [PsrRibbonItem("GroupEdit", "Edit", "ImageOrganisationUnitUserEdit")]
        public void EditOrganisationUnit() => Edit();

        [PsrRibbonItem("GroupEdit", "Save", "ImageOrganisationUnitUserCheck", 0, true, KeyGesture = "CTRL+S")]
        public void SaveOrganisationUnit() => Save();

        [PsrRibbonItem("GroupEdit", "Discard", "ImageArrowLeftMulti", 2, false, KeyGesture = "ESC")]
        public void Discard()
        {
            Model.Undo();
            IsOrganisationUnitChanged = false;
        }

        [PsrRibbonItem("GroupRights", "Rights", "ImageReleaseMulti")]
        public void OpenRights() => ShowRights();

        protected override void Edit()
        {
            Model.EditOrganisationUnit();
            IsOrganisationUnitChanged = true;
        }

        protected override void Save()
        {
            try
            {
                Model.SaveOrganisationUnit();
                IsOrganisationUnitChanged = false;
                Rename(Model.OrganisationUnit.DataName(), Model.OrganisationUnit.DataName());
            }
            catch (Exception ex)
            {
                ExceptionNotificationHelper.ShowMessage(ex, true);
            }
        }

        protected override void Notify()
        {
        }

        protected override void DisposeOuViewModel()
        {
        }
    }
}
