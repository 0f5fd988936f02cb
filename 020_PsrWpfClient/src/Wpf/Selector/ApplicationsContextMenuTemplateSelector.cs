/*
 * Chooses a context-menu item template from the item's ContextMenuItemType, using two templates
 * assigned from outside, typically in XAML.
 */
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.Selector
{
    /// <summary>
    ///     Helper to load Dynamically a Datatemplate in appropriate of the selected App Type
    /// </summary>
    public class ApplicationsContextMenuTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ApplicationItemTemplate { get; set; }

        public DataTemplate SeparatorItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var itemBinding = item as ContextMenuItem;

            // Anything that is not a ContextMenuItem, including null, gets no template.
            if (itemBinding == null)
            {
                return null;
            }

            switch (itemBinding.ItemType)
            {
                // Link and glyph items share the same application item template.
                case ContextMenuItemType.LinkItem:
                case ContextMenuItemType.GlyphItem:
                    return ApplicationItemTemplate;

                case ContextMenuItemType.SeparatorItem:
                    return SeparatorItemTemplate;

                // Any other item type falls back to the base selector, which returns null.
                default:
                    return base.SelectTemplate(item, container);
            }
        }
    }
}
