/*
 * Chooses how a tag context menu entry is drawn, as a brush item, a glyph item or a separator,
 * from its ItemType.
 */
using PsrClientLayer.BindingObjects;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class TagContextMenuItemTemplateSelector : DataTemplateSelector
    {
        public DataTemplate BrushItemTemplate { get; set; }

        public DataTemplate GlyphItemTemplate { get; set; }

        public DataTemplate SeparatorItemTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Items that are not a ContextMenuItem get null, before ItemType is read.
            var contextMenuItem = item as ContextMenuItem;
            if (contextMenuItem == null)
                return null;

            switch (contextMenuItem.ItemType)
            {
                case ContextMenuItemType.BrushItem:
                    return BrushItemTemplate;

                case ContextMenuItemType.GlyphItem:
                    return GlyphItemTemplate;

                case ContextMenuItemType.SeparatorItem:
                    return SeparatorItemTemplate;

                // Any ItemType value without a case, for example an integer cast to the enum, gets
                // null.
                default:
                    return null;
            }
        }
    }
}
