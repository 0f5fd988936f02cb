using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Documents
{
    /// <summary>
    /// Read-only preview of a document, shown in the reading area or in a quick view.
    /// </summary>
    public class DocumentPreviewViewModel : PreviewViewModel<JalrotorContainer>
    {
        public DocumentPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            IsQuickView = isDisplayedInQuickView;
            Model = new PreviewModel<JalrotorContainer>(isDisplayedInQuickView);
            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
            if (Model.IsFooterVisible)
            {
                DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.DocumentMeta | DataFooterDetail.History | DataFooterDetail.Logbook, documentOperations);
            }
        }

        public PreviewModel<JalrotorContainer> Model { get; }

        public override void Initialize()
        {
            DataFooterViewModel?.Initialize();
        }

        public override void Refresh()
        {
            DataFooterViewModel?.Refresh();
        }

        public override void ChangeData(JalrotorContainer jalrotorData)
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
