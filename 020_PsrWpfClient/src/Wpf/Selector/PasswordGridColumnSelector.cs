/*
 * Chooses a grid column cell template from the property type that the DevExpress column generator
 * reports.
 */
using DevExpress.Xpf.Grid;
using PsrClientLayer.Handler;
using System.Windows;
using System.Windows.Controls;

namespace PsrWpfClient.Wpf.Selector
{
    public class PasswordGridColumnSelector : DataTemplateSelector
    {
        public DataTemplate ExpandoHyperlinkCellTemplate { get; set; }

        public DataTemplate ExpandoPasswordCellTemplate { get; set; }

        public DataTemplate ExpandoCheckboxCellTemplate { get; set; }

        public DataTemplate ExpandoDataTagsObjectCellTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A non-ColumnGeneratorItemContext item makes ctx null. Every ?. comparison then gives
            // null, which never equals a type, so control reaches the base call.
            var ctx = item as ColumnGeneratorItemContext;
            // Each check compares the exact property type with ==, so derived Expando types do not
            // match.
            if (ctx?.PropertyDescriptor.PropertyType == typeof(ExpandoHyperLinkObject))
                return ExpandoHyperlinkCellTemplate;

            if (ctx?.PropertyDescriptor.PropertyType == typeof(ExpandoPasswordObject))
                return ExpandoPasswordCellTemplate;

            if (ctx?.PropertyDescriptor.PropertyType == typeof(ExpandoCheckBoxObject))
                return ExpandoCheckboxCellTemplate;

            if (ctx?.PropertyDescriptor.PropertyType == typeof(ExpandoDataTagsObject))
                return ExpandoDataTagsObjectCellTemplate;

            // The base DataTemplateSelector returns null, which leaves the column's default cell
            // template in place.
            return base.SelectTemplate(item, container);
        }
    }
}
