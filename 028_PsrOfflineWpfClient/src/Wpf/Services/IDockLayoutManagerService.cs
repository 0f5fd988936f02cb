/*
 * Saves and restores a dock layout as one string.
 */
namespace PsrOfflineWpfClient.Wpf.Services
{
    public interface IDockLayoutManagerService
    {
        string GetLayoutStream();

        void SetLayoutStream(string layoutString);
    }
}
