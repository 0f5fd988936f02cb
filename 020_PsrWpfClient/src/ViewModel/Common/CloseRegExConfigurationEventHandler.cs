/*
 * Handler signature for closing the regular-expression configuration.
 */
using QuaveVia.PsrService;

namespace PsrWpfClient.ViewModel.Common
{
    public delegate void CloseRegExConfigurationEventHandler(object sender, RegExCloseEventArgs e);
}
