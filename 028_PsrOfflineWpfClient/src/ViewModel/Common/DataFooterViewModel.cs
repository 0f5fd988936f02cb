using PsrOfflineWpfClient.ViewModel.Base;

namespace PsrOfflineWpfClient.ViewModel.Common
{
    /// <summary>
    /// Footer shown below a data object in the preview.
    /// </summary>
    public class DataFooterViewModel : PsrViewModelBase
    {
    }
}
