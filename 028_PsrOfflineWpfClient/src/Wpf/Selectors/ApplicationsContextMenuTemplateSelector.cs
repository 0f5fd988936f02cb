using TelneNia.BindingObjects;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Selectors
{
    /// <summary>
    ///     Menu Template Selector, which returns the right menu item type
    /// </summary>
    public class ApplicationsContextMenuTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        ///     Gets or sets the Menu item template.
        /// </summary>
        public DataTemplate ApplicationItemTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the Separator item template.
        /// </summary>
        public DataTemplate SeparatorItemTemplate { get; set; }

        /// <summary>
        ///     When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom
        ///     logic.
        /// </summary>
        /// <returns>
        ///     Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null or any item that is not a ContextMenuItem gets no template.
            var menuItem = item as ContextMenuItem;
            if (menuItem == null)
            {
                return null;
            }

            switch (menuItem.ItemType)
            {
                // Entries and groups share one template.
                case ContextMenuItemType.ApplicationEntry:
                case ContextMenuItemType.ApplicationGroup:
                    return ApplicationItemTemplate;
                case ContextMenuItemType.Separator:
                    return SeparatorItemTemplate;
                default:
                    // Any other item type falls back to the base selector, which returns null.
                    return base.SelectTemplate(item, container);
            }
        }
    }
}
