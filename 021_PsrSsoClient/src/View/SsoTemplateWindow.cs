using System.Windows.Input;
using DevExpress.Xpf.Core;
using CalbeTix.Language;
using PsrSsoLib.BrowserExtensions;

namespace PsrSsoClient.View
{
    /// <summary>
    /// Shows the last page structure (DOM result) the browser extension sent, to build a template from.
    /// </summary>
    public class SsoTemplateWindow : DXWindow
    {
        public SsoTemplateWindow()
        {
            Title = SsoTemplateViewResource.Template;
            Width = 600;
            Height = 700;
            // An empty page until the extension answers; its view asks again through Refresh.
            Content = new WebSite();
            CommandBindings.Add(new CommandBinding(NavigationCommands.Refresh, (sender, args) => App.Client.RequestDom()));
        }

        public void OnDomResultReceived(WebSite website)
        {
            DataContext = website;
            Content = website;
        }
    }
}
