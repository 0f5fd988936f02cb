/*
 * Handler signature for import-file change events.
 */
namespace PsrWpfClient.ViewModel.Base
{
    public delegate void ImportFileChanged(object sender, ImportFileChangedEventArgs args);
}
