/*
 * Backstage view models expose a single Refresh call.
 */
namespace PsrWpfClient.ViewModel.Base
{
    public interface IBackstageViewModel
    {
        void Refresh();
    }
}
