using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Base
{
    /// <summary>
    /// Read-only preview of a data object with its header and, when the footer area is shown, the footer
    /// details given; shown in the reading area or in a quick view.
    /// </summary>
    public class DataPreviewViewModel<T, TModel> : PreviewViewModel<T> where T : JalrotorData where TModel : PreviewModel<T>
    {
        public DataPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView, TModel model, DataFooterDetail footerDetails)
        {
            IsQuickView = isDisplayedInQuickView;
            Model = model;
            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
            if (Model.IsFooterVisible)
            {
                DataFooterViewModel = new DataFooterViewModel(footerDetails, documentOperations);
            }
        }

        public TModel Model { get; }

        public override void Initialize()
        {
            DataFooterViewModel?.Initialize();
        }

        public override void Refresh()
        {
            DataFooterViewModel?.Refresh();
        }

        public override void ChangeData(T jalrotorData)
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
