/*
 * Kinds of context menu entry: brush, glyph, separator and link.
 */
namespace PsrClientLayer.BindingObjects
{
    public enum ContextMenuItemType
    {
        BrushItem,
        GlyphItem,
        SeparatorItem,
        LinkItem,
    }
} 
