/*
 * Picks the edit template for a system task from the task object's runtime type.
 */
using QuaveVia.PsrService;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class SystemTaskEditTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditOfflineViewExportTemplate { get; set; }

        public DataTemplate EditReportTemplate { get; set; }

        public DataTemplate EditDiscoverServiceTemplate { get; set; }

        public DataTemplate EditPasswordResetTemplate { get; set; }

        public DataTemplate EditActiveDirectorySyncTemplate { get; set; }

        public DataTemplate EditDesasterHtmlWebViewerExport { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item gets no template.
            if (item == null)
                return null;

            // The is checks also accept subclasses. The first matching branch wins, so a type
            // deriving from two listed types would take the earlier one.
            if (item is SystemTaskOfflineViewExport)
            {
                return EditOfflineViewExportTemplate;
            }
            if (item is SystemTaskReport)
            {
                return EditReportTemplate;
            }
            if (item is SystemTaskDiscoverService)
            {
                return EditDiscoverServiceTemplate;
            }

            // Each branch returns its own template property. A property left unset in the
            // declaring markup yields null.
            if (item is SystemTaskActiveDirectorySync)
            {
                return EditActiveDirectorySyncTemplate;
            }

            if (item is SystemTaskDesasterHtmlWebViewerExport)
            {
                return EditDesasterHtmlWebViewerExport;
            }

            // Any task type not tested above, and any non-task object, gets null.
            return null;
        }
    }
}
