/*
 * Chooses between two tag templates depending on whether the bound list filter object already
 * carries a tag.
 */
using System.Windows;
using System.Windows.Controls;
using PsrClientLayer.BindingObjects;

namespace PsrWpfClient.Wpf.Selector
{
    public class ListFilterTagSelector : DataTemplateSelector
    {
        #region Properties
        public DataTemplate TagItemTemplate { get; set; }
        
        public DataTemplate TagControlTemplate { get; set; }
        #endregion

        #region Methods
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var tagItem = item as ListFilterObjectTagBinding;

            if (tagItem == null)
            {
                return null;
            }

            // ListFilterObject must not be null here; a set Tag selects the item template, a null
            // Tag the control template.
            if (tagItem.ListFilterObject.Tag != null)
            {
                return TagItemTemplate;
            }

            return TagControlTemplate;
        }
        #endregion
    }
}
