using System;

namespace BridaTix.Ribbon
{
    /// <summary>
    /// Marks a view-model method (or, for edit and check items, a property) as a ribbon item of a
    /// group. ViewModel, MethodName and ViewModelTypeName are filled in when the ribbon reads the
    /// attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class PsrRibbonItemAttribute : Attribute
    {
        public PsrRibbonItemAttribute(string group, string name, string glyph = null, int order = 0, bool useLargeGlyph = false)
        {
            Group = group;
            Name = name;
            Glyph = glyph;
            Order = order;
            UseLargeGlyph = useLargeGlyph;
        }

        public string Group { get; }

        public string Name { get; }

        public string Glyph { get; }

        public int Order { get; }

        public bool UseLargeGlyph { get; }

        public RibbonItemType ItemType { get; set; } = RibbonItemType.Button;

        /// <summary>
        /// Resource key of the text; the item name when not set.
        /// </summary>
        public string LanguageKey
        {
            get => _languageKey ?? Name;
            set => _languageKey = value;
        }

        private string _languageKey;

        public string KeyGesture { get; set; }

        public bool ShowKeyGesture { get; set; } = true;

        public string NullText { get; set; }

        public string ToolTip { get; set; }

        public bool ToolTipShowOnDisabled { get; set; }

        public bool UseCommandManager { get; set; }

        public double EditWidth { get; set; } = double.NaN;

        public string SplitButtonName { get; set; }

        public object[] Parameter { get; set; }

        public object ViewModel { get; set; }

        public string MethodName { get; set; }

        public string ViewModelTypeName { get; set; }
    }
}
