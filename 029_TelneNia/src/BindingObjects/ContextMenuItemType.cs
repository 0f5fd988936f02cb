namespace TelneNia.BindingObjects
{
    /// <summary>
    /// Kind of entry a context menu renders, including separators.
    /// </summary>
    public enum ContextMenuItemType
    {
        GlyphItem,
        BrushItem,
        Separator,
        ApplicationEntry,
        ApplicationGroup
    }
}
