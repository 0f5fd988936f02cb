/*
 * Handler signature for closing the direct-insert view.
 */
using System.Windows.Automation;

namespace PsrWpfClient.ViewModel.SSO
{
    public delegate void CloseCloseDirectEventHandler(object sender, CloseDirectInsertViewEventArgs e);
}
