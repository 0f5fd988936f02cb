using System;

namespace BridaTix.Ribbon
{
    /// <summary>
    /// Marks a view model that brings its own contextual ribbon page with the given groups. With
    /// ViewModelPropertyName the items of the view model in that property are shown as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PsrRibbonPageAttribute : Attribute
    {
        public PsrRibbonPageAttribute(string pageName, int order, params string[] groups)
        {
            PageName = pageName;
            Order = order;
            Groups = groups ?? new string[0];
        }

        public string PageName { get; }

        public int Order { get; }

        public string[] Groups { get; }

        public string ViewModelPropertyName { get; set; }
    }
}
