using System;
using System.Windows.Input;
using System.Windows.Media;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// One entry of a context menu: an entry with an image, a tag entry with its colour and the
    /// tag id as command parameter, or a separator.
    /// </summary>
    public class ContextMenuItem
    {
        public ContextMenuItem()
        {
            ItemType = ContextMenuItemType.SeparatorItem;
        }

        public ContextMenuItem(string header, ICommand command, ImageSource glyph)
        {
            ItemType = ContextMenuItemType.GlyphItem;
            Header = header;
            Command = command;
            Glyph = glyph;
        }

        public ContextMenuItem(string header, ICommand command, Guid commandParameter, int color)
        {
            ItemType = ContextMenuItemType.BrushItem;
            Header = header;
            Command = command;
            CommandParameter = commandParameter;
            Color = color;
        }

        public ContextMenuItemType ItemType { get; }

        public string Header { get; }

        public ICommand Command { get; }

        public object CommandParameter { get; set; }

        public ImageSource Glyph { get; }

        public int Color { get; }

        public object Tag { get; set; }
    }
}
