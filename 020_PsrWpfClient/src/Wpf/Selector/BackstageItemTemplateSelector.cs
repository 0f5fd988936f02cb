/*
 * Picks a backstage entry template by the runtime class of the item: button items, tab items, and
 * everything else as separators.
 */
using System.Windows;
using System.Windows.Controls;
using PsrWpfClient.ViewModel.Base;

namespace PsrWpfClient.Wpf.Selector
{
    /// <summary>
    ///     Helper to load Dynamically a Datatemplate in appropriate of the BackstageItemType
    /// </summary>
    public class BackstageItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BackstageSeparatorItemTemplate { get; set; }
        public DataTemplate BackstageButtonItemTemplate { get; set; }
        public DataTemplate BackstageTabItemTemplate { get; set; }

        /// <summary>
        ///     Select template
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A non-null item that is not a BackstageItem makes this cast throw
            // InvalidCastException; null passes the cast and ends at the separator template.
            var itemType = (BackstageItem)item;

            if (itemType is BackstageButtonItem)
            {
                return BackstageButtonItemTemplate;
            }

            if (itemType is BackstageTabItem)
            {
                return BackstageTabItemTemplate;
            }

            // Separator is the fallback for any BackstageItem that is neither a button nor a tab
            // item.
            return BackstageSeparatorItemTemplate;
            
        }
    }
}
