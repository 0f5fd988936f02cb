using PsrOfflineWpfClient.Base;
using System.Windows;
using System.Windows.Controls;

namespace PsrOfflineWpfClient.Wpf.Selectors
{
    /// <summary>
    ///     Template Selector for Backstage Items
    /// </summary>
    public class BackstageItemTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        ///     Gets or sets the backstage separator item template.
        /// </summary>
        public DataTemplate BackstageSeparatorItemTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the backstage button item template.
        /// </summary>
        public DataTemplate BackstageButtonItemTemplate { get; set; }

        /// <summary>
        ///     Gets or sets the backstage tab item template.
        /// </summary>
        public DataTemplate BackstageTabItemTemplate { get; set; }

        /// <summary>
        ///     When overridden in a derived class, returns a <see cref="T:System.Windows.DataTemplate" /> based on custom logic.
        /// </summary>
        /// <param name="item">The data object for which to select the template.</param>
        /// <param name="container">The data-bound object.</param>
        /// <returns>
        ///     Returns a <see cref="T:System.Windows.DataTemplate" /> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // An item that is not a BackstageItem throws InvalidCastException here; null passes
            // the cast.
            var backstageItem = (BackstageItem)item;
            if (backstageItem is BackstageButtonItem)
            {
                return BackstageButtonItemTemplate;
            }

            if (backstageItem is BackstageTabItem)
            {
                return BackstageTabItemTemplate;
            }

            // Anything neither button nor tab, null included, gets the separator template.
            return BackstageSeparatorItemTemplate;
        }
    }
}
