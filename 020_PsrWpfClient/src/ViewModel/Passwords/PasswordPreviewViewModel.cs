using PsrClientLayer.Models;
using QuaveVia.PsrService;
using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Passwords
{
    /// <summary>
    /// Read-only preview of a password, shown in the reading area or in a quick view.
    /// </summary>
    public class PasswordPreviewViewModel : PreviewViewModel<JalrotorContainer>
    {
        public PasswordPreviewViewModel(IDocumentOperations documentOperations, bool isDisplayedInQuickView)
        {
            IsQuickView = isDisplayedInQuickView;
            Model = new PasswordPreviewModel(App.Client.SessionId, isDisplayedInQuickView);
            DataHeaderViewModel = new DataHeaderViewModel(!isDisplayedInQuickView, documentOperations);
            if (Model.IsFooterVisible)
            {
                DataFooterViewModel = new DataFooterViewModel(DataFooterDetail.History | DataFooterDetail.Logbook | DataFooterDetail.Documents | DataFooterDetail.PasswordReset, documentOperations);
            }
        }

        public PasswordPreviewModel Model { get; }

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
