namespace BridaTix.Ribbon
{
    /// <summary>
    /// New look of an existing ribbon item; empty texts leave the current value, while visibility
    /// and enabled state are always applied.
    /// </summary>
    public class UpdateBarItem
    {
        public string Glyph { get; set; }

        public string LargeGlyph { get; set; }

        public string LanguageResource { get; set; }

        public string DisplayText { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Edit settings (BaseEditSettings) for an edit item.
        /// </summary>
        public object CustomEditSettings { get; set; }
    }
}
