/*
 * Handler signature for saving a single configuration item.
 */
namespace PsrWpfClient.ViewModel.SSO
{
    public delegate void ConfigItemSaveEventHandler(object sender, ConfigItemSaveEventArgs args);
}
