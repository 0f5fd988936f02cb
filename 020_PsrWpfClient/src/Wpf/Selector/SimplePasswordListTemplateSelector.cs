/*
 * Picks the card template for a simple list item. Non-password items use the application template.
 * Password items use a text, icon or logo template chosen by the item's PasswordListItem display
 * mode.
 */
using DevExpress.Xpf.Grid;
using WelroDex;
using PsrClientLayer.BindingObjects;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class SimplePasswordListTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The item must be a DevExpress CardData whose Row is a SimpleListItemBinding,
            // otherwise binding is null.
            SimpleListItemBinding binding = (item as CardData)?.Row as SimpleListItemBinding;

            // A null binding and a non-password row both land here. If ApplicationTemplate is
            // unset, an empty template is returned instead of null.
            if (binding?.IsPassword != true)
                return ApplicationTemplate ?? new DataTemplate();

            // If Data is not a PasswordListItem, the switch value is null, no case matches, and
            // the text template below is used.
            switch ((binding.Data as PasswordListItem)?.DisplayMode)
            {
                case OptionListDefaults.PasswordDisplayContainerMode.DisplayModeText:
                    return TextTemplate;

                case OptionListDefaults.PasswordDisplayContainerMode.DisplayModeIcon:
                    return IconTemplate;

                case OptionListDefaults.PasswordDisplayContainerMode.DisplayModeLogo:
                    return LogoTemplate;
            }

            // Also covers any display mode value not named above.
            return TextTemplate;
        }

        public DataTemplate TextTemplate { get; set; }

        public DataTemplate IconTemplate { get; set; }

        public DataTemplate LogoTemplate { get; set; }

        public DataTemplate ApplicationTemplate { get; set; }
    }
}
