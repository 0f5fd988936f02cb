/*
 * Shows the logbook ribbon page only when the current list filter object is a
 * ListFilterObjectLogbook.
 */
using System.Windows;
using System.Windows.Controls;
using QuaveVia.PsrService;

namespace PsrWpfClient.Wpf.Selector
{
    /// <summary>
    ///     Helper to load Dynamically a Ribbon Page in appropriate of the view type
    /// </summary>
    public class ListFilterObjectRibbonPageTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate ListFilterObjectNullTemplate { get; set; }
        public DataTemplate ListFilterObjectLogbookTemplate { get; set; }


        #endregion
        
        #region Methods
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ListFilterObjectLogbook)
            {
                return ListFilterObjectLogbookTemplate;
            }

            // Every other item, including null, gets the null-filter template, so a page is always
            // supplied when that property is set.
            return ListFilterObjectNullTemplate;
        }

        #endregion
    }
}
