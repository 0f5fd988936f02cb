/*
 * One fill step: a command applied to a DomElement, with an optional value and delay.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class FillTemplate
    {
        public FillTemplate()
        {
        }

        /// <summary>
        /// value defaults to an empty string, not null. HtmlElement stays null and Delay stays 0.
        /// </summary>
        public FillTemplate(DomElement element, string command, string value = "")
        {
            PsrElement = element;
            Command = command;
            Value = value;
        }

        public object HtmlElement { get; set; }
        public DomElement PsrElement { get; set; }
        public string Command { get; set; }
        public int Delay { get; set; }
        public string Value { get; set; }
    }
}
