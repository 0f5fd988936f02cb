using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.OrganisationUnit
{
    /// <summary>
    /// Read-only preview of an organisation unit or user, shown in the reading area or in a quick view.
    /// </summary>
    public class OrganisationUnitPreviewViewModel : DataPreviewViewModel<JalrotorOrganisationUnit, PreviewModel<JalrotorOrganisationUnit>>
    {
        public OrganisationUnitPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
            : base(documentOperations, isDisplayedInQuickView, new PreviewModel<JalrotorOrganisationUnit>(isDisplayedInQuickView), DataFooterDetail.Role | DataFooterDetail.UserGroup | DataFooterDetail.Logbook)
        {
        }
    }
}
