/*
 * Describes one element read from a web page: its tag, id, name, class, text and attributes, its
 * owning form, the page URL and host, its current and default value, and its screen position.
 */
using System;

namespace PsrSsoLib.BrowserExtensions
{
    public class DomElement
    {
        /// <summary>
        /// Index, FormIndex, ParentFormIndex and TagIndex are plain ints, so an unset value reads
        /// as 0, the same as a real first position.
        /// </summary>
        public int Index { get; set; }
        public string Tag { get; set; }
        public string Id { get; set; }
        public string Text { get; set; }
        public string Name { get; set; }
        public string ClassName { get; set; }
        public string Href { get; set; }
        public string Type { get; set; }
        public string FormName { get; set; }
        public string FormId { get; set; }
        public int FormIndex { get; set; }
        public int ParentFormIndex { get; set; }
        public int TagIndex { get; set; }
        public string Url { get; set; }
        public string Host { get; set; }
        public string Value { get; set; }
        public double ScreenLeft { get; set; }
        public double ScreenTop { get; set; }
        public string Alt { get; set; }
        public string Title { get; set; }
        public string DefaultValue { get; set; }
    }
}
