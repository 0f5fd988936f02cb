using PsrWpfClient.ViewModel.Base;
using PsrWpfClient.ViewModel.Common;

namespace PsrWpfClient.ViewModel.Notifications
{
    /// <summary>
    /// The notifications module screen is not part of this client: callers only test for the type
    /// (restored constructor parameters, reading area layout), so nothing creates it.
    /// </summary>
    public abstract class NotificationsModuleViewModel : BaseModuleViewModel
    {
        protected NotificationsModuleViewModel(IMainWindowActions mainWindowActions) : base(mainWindowActions)
        {
        }
    }
}
