/*
 * Selects a bar template: BarItemBinding items become buttons or splitters by their IsSplitter
 * flag, while submenu bindings get their own template.
 */
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.Selector
{
    public class BarItemTemplateSelector : DataTemplateSelector
    {
        #region Methods
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var itemBinding = item as BarItemBinding;

            if (itemBinding == null)
            {
                // The submenu check runs only for items that are not a BarItemBinding; any other
                // item, including null, yields no template.
                if (item is BarItemSubMenuBinding)
                {
                    return SubMenuTemplate;
                }
                return null;
            }

            if (!itemBinding.IsSplitter)
            {
                return BarButtonTemplate;
            }
            return SplitterTemplate;
        }
        #endregion

        #region Properties

        public DataTemplate SplitterTemplate { get; set; }
        public DataTemplate BarButtonTemplate { get; set; }
        public DataTemplate SubMenuTemplate { get; set; }


        #endregion
    }
}
