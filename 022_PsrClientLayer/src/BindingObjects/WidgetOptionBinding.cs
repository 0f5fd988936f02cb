/*
 * Simple pair of an option name and its display text, both set by the constructor.
 */
namespace PsrClientLayer.BindingObjects
{
    public class WidgetOptionBinding
    {
        public WidgetOptionBinding(string name, string optionDisplayName)
        {
            Name = name;
            OptionDisplayName = optionDisplayName;
        }

        public string Name { get; set; }

        public string OptionDisplayName { get; set; }
    }
}
