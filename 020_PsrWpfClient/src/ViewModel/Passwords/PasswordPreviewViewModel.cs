using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Passwords
{
    /// <summary>
    /// Read-only preview of a password, shown in the reading area or in a quick view.
    /// </summary>
    public class PasswordPreviewViewModel : DataPreviewViewModel<JalrotorContainer, PasswordPreviewModel>
    {
        public PasswordPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
            : base(documentOperations, isDisplayedInQuickView, new PasswordPreviewModel(App.Client.SessionId, isDisplayedInQuickView), DataFooterDetail.History | DataFooterDetail.Logbook | DataFooterDetail.Documents | DataFooterDetail.PasswordReset)
        {
        }
    }
}
