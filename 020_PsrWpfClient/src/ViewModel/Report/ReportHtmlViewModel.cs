/*
 * Writes the report's HTML to a file with a unique name in the session's storage folder and
 * exposes that path as UrlString, both for display and for a ribbon command that opens it in the
 * default browser. The visibility of the Windows Forms control follows the backstage state at
 * construction, then each ShowWindowsFormsControlsEvent. Dispose removes the event subscription
 * made in the constructor, and BeforeTabClosing stops and disposes the browser.
 */
using System;
using System.Linq.Expressions;
using PsrClientLayer.Utils;
using PsrWpfClient.ExceptionHandling;
using PsrWpfClient.Properties;
using PsrWpfClient.Utils;
using PsrWpfClient.ViewModel.Base;
using BridaTix.Ribbon;
using AlleRo;
using System.Windows;
using System.Windows.Forms;
using System.IO;

namespace PsrWpfClient.ViewModel.Report
{
    [PsrRibbonPage("PageStart", 0, "GroupActions")]
    public class ReportHtmlViewModel:PsrViewModelBase
    {
        private readonly IDocumentOperations _documentOperations;
        private Visibility _windowsFormsControlVisibility;

        public ReportHtmlViewModel(string htmlView, IDocumentOperations documentOperations)
        {
            // The check is needed because the constructor subscribes to this object's event and
            // reads its backstage state; htmlView gets no such check.
            if (documentOperations == null)
            {
                throw new ArgumentNullException("documentOperations");
            }
            _documentOperations = documentOperations;
            _documentOperations.ShowWindowsFormsControlsEvent += ShowWindowsFormsControlsEvent;
            // A new GUID for each instance gives each report its own file, so reports open in the
            // same session do not overwrite each other.
            string filePath = Path.Combine(FileHelper.GetStorageFolder(App.Client.SessionId),
              Guid.NewGuid().ToString() + ".html");
            File.WriteAllText(filePath, htmlView);
            UrlString = filePath;
            _windowsFormsControlVisibility = Visibility.Visible;
            // The control starts Collapsed when the backstage is already open and Visible
            // otherwise.
            if (_documentOperations.IsBackstageOpen)
            {
                WindowsFormsControlVisibility = Visibility.Collapsed;
            }
            else
            {
                WindowsFormsControlVisibility = Visibility.Visible;
            }
        }
      
        [PsrRibbonItem("GroupActions", "ShowInDefaultBrowser", "ImageApplicationOpenWithDefaultMulti")]
        public void OpenInDefaultBrowser()
        {
            try
            {
                WebBrowserHelper.OpenUrlInWebBrowser(UrlString, App.Client.SessionId);
            }
            catch (JalrotorExceptionLib.JalrotorException jalrotorEx)
            {
                // Only JalrotorException is caught here, so any other exception type propagates
                // out of the ribbon command.
                ExceptionNotificationHelper.ShowMessage(jalrotorEx,true);
            }
        }

        public WebBrowser ReportBrowser { get; set; }

        public string UrlString { get; }

        public Visibility WindowsFormsControlVisibility
        {
            get => _windowsFormsControlVisibility;
            private set =>SetProperty(ref _windowsFormsControlVisibility, value, () => WindowsFormsControlVisibility);
        }

        private void ShowWindowsFormsControlsEvent(object sender, GenericEventArgs<bool> e)
        {
            // A true parameter shows the control and false collapses it.
            WindowsFormsControlVisibility = e.Parameter?Visibility.Visible:Visibility.Collapsed;
        }
        public override void Dispose()
        {
            // Removing the handler stops the document operations object from holding a reference
            // back to this view model.
            _documentOperations.ShowWindowsFormsControlsEvent -= ShowWindowsFormsControlsEvent;
        }
        
        internal void BeforeTabClosing()
        {
            // With no browser assigned, both null-conditional calls do nothing. Loading is stopped
            // before the control is disposed.
            ReportBrowser?.Stop();
            ReportBrowser?.Dispose();
        }
    }
}
