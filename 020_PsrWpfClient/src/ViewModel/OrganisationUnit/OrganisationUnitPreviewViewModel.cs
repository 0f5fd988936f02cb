using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Read-only preview of an organisation unit or user, shown in the reading area or in a quick view.
    /// </summary>
    public class OrganisationUnitPreviewViewModel : PreviewViewModel<JalrotorOrganisationUnit>
    {
        public OrganisationUnitPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            IsQuickView = isDisplayedInQuickView;
            Model = new PreviewModel<JalrotorOrganisationUnit>(isDisplayedInQuickView);
            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
            if (Model.IsFooterVisible)
            {
                DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.Role | DataFooterDetail.UserGroup | DataFooterDetail.Logbook, documentOperations);
            }
        }

        public PreviewModel<JalrotorOrganisationUnit> Model { get; }

        public override void Initialize()
        {
            DataFooterViewModel?.Initialize();
        }

        public override void Refresh()
        {
            DataFooterViewModel?.Refresh();
        }

        public override void ChangeData(JalrotorOrganisationUnit jalrotorData)
        {
            Model.ChangeData(jalrotorData);
            if (Model.Data == null)
                return;

            DataHeaderViewModel.ChangeData(Model.Data);
            DataFooterViewModel?.ChangeData(Model.Data);
        }

        public override void Dispose()
        {
            Model.Dispose();
            DataHeaderViewModel?.Dispose();
            DataFooterViewModel?.Dispose();
        }
    }
}
