/*
 * Handler signature for saving a whole configuration.
 */
namespace PsrWpfClient.ViewModel.SSO
{
    public delegate void ConfigSaveEventHandler(object sender, ConfigSaveEventArgs args);
}
