/*
 * Handler signature that runs after a drop.
 */
namespace PsrWpfClient.Wpf.Controls
{
    public delegate void AfterDropEventHandler(object sender, AfterDropEventArgs e);
}
