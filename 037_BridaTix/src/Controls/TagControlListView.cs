/*
 * Always wraps each item in a freshly generated ListViewItem. When the item is itself a
 * ListViewItem, its content is assigned to the container and both are made unfocusable, skipping
 * the base preparation.
 */
using System.Windows;
using System.Windows.Controls;


namespace BridaTix.Controls
{
    public class TagControlListView : ListView
    {
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return false;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var container = element as ListViewItem;
            var newItem = item as ListViewItem;

            if (container != null && newItem != null)
            {
                container.Content = newItem.Content;
                container.Focusable = false;
                newItem.Focusable = false;
            }
            else
                base.PrepareContainerForItemOverride(element, item);
        }
    }
}
