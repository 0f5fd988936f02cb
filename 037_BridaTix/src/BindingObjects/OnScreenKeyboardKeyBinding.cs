/*
 * Pairs a key's display text with an optional command. The command stays null when the constructor
 * is given none.
 */
using DevExpress.Mvvm;

namespace BridaTix.BindingObjects
{
    public class OnScreenKeyboardKeyBinding
    {
        public OnScreenKeyboardKeyBinding(string displayValue, DelegateCommand? buttonCommand = null)
        {
            DisplayValue = displayValue;
            ButtonCommand = buttonCommand;
        }

        public string DisplayValue { get; set; }
        public DelegateCommand? ButtonCommand { get; set; }
    }
}
