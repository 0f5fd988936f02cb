using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Documents
{
    /// <summary>
    /// Read-only preview of a document, shown in the reading area or in a quick view.
    /// </summary>
    public class DocumentPreviewViewModel : DataPreviewViewModel<JalrotorContainer, PreviewModel<JalrotorContainer>>
    {
        public DocumentPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
            : base(documentOperations, isDisplayedInQuickView, new PreviewModel<JalrotorContainer>(isDisplayedInQuickView), DataFooterDetail.DocumentMeta | DataFooterDetail.History | DataFooterDetail.Logbook)
        {
        }
    }
}
