/*
 * Handler signature for events that carry WindowSelectedEventArgs.
 */
using System.Windows.Automation;

namespace PsrWpfClient.View.SSO
{
    public delegate void WindowSelectedEventHandler(object sender, WindowSelectedEventArgs e);
}
