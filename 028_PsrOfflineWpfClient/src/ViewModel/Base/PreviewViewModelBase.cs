using PsrOfflineWpfClient.ViewModel.Common;

namespace PsrOfflineWpfClient.ViewModel.Base
{
    /// <summary>
    /// Abstract view model that provide common functionality
    /// for the preview view with the common header and the
    /// common footer.
    /// </summary>
    public abstract class PreviewViewModelBase : PsrViewModelBase
    {
        /// <summary>
        /// The data header view model of the preview view model.
        /// </summary>
        public DataHeaderViewModel DataHeaderViewModel { get; protected set; }

        /// <summary>
        /// The data footer view model of the preview view model.
        /// </summary>
        public DataFooterViewModel DataFooterViewModel { get; protected set; }

        /// <summary>
        /// Get if the data can be changed.
        /// </summary>
        public bool IsReadonly => true;
    }
}
