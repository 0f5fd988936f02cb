/*
 * Hosts a WinForms WebBrowser inside a WindowsFormsHost once the host has loaded and its
 * DataContext is a ReportHtmlViewModel. The behavior subscribes to Loaded when attached and
 * unsubscribes when detaching. The Loaded handler builds a browser with its context menu, drop,
 * shortcuts and script error dialogs turned off. It then hands the browser to the view model,
 * starts navigation to the view model's URL and makes the browser the host's child.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using PrisaRio;
using BridaTix.Controls;
using BridaTix.Helpers;
using PsrWpfClient.ViewModel.Report;

namespace PsrWpfClient.Wpf.Behaviors
{
    public class ReportWebBrowserBehavior : PsrBehavior<WindowsFormsHost>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += AssociatedObject_Loaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= AssociatedObject_Loaded;
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            // Any other DataContext, including null, leaves the host empty and creates no browser.
            if (!(AssociatedObject.DataContext is ReportHtmlViewModel reportHtmlViewModel))
            {
                return;
            }

            WebBrowser webBrowser = new WebBrowser
            {
                IsWebBrowserContextMenuEnabled = false,
                AllowWebBrowserDrop = false,
                WebBrowserShortcutsEnabled = false,
                ScriptErrorsSuppressed = true
            };

            reportHtmlViewModel.ReportBrowser = webBrowser;
            DebugHelper.AddDebugEntry($"ReportWebBrowserBehavior: Thw webbrowser version is {webBrowser.Version}",PsrTraceCategories.WpfAndUi);

            webBrowser.Navigate(reportHtmlViewModel.UrlString);
            AssociatedObject.Child = webBrowser;
        }
    }
}
