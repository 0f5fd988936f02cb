/*
 * Holds a named, categorised value; bool values get their own cell template.
 */
namespace BridaTix.ViewModel
{
    public class PolicySelectionItem
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public string Category { get; set; }
    }
}
