/*
 * Handler signature taking SsoBaseCloseEventArgs for closing script configuration.
 */
namespace PsrWpfClient.ViewModel.SSO
{
    public delegate void CloseScriptConfigurationEventHandler(object sender, Wpf.PsrEventArgs.SsoBaseCloseEventArgs e);
}
