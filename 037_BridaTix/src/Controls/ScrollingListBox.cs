/*
 * Scrolls the list so that the item beyond the new selection, in the direction the selection
 * moved, is also visible.
 */
using System.Windows.Controls;


namespace BridaTix.Controls
{ 
    public class ScrollingListBox : ListBox
    {
        private object LastSelectedItem { get; set; }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (SelectedItem != null)
            {
                // With no earlier selection, IndexOf returns -1, so the first selection counts as
                // moving down. At either end of the list, the selected item itself is scrolled to.
                if (Items.IndexOf(LastSelectedItem) < Items.IndexOf(SelectedItem))
                {
                    ScrollIntoView((Items.IndexOf(SelectedItem) + 1 <= Items.Count - 1) ? Items[Items.IndexOf(SelectedItem) + 1] : SelectedItem);
                }
                else
                {
                    ScrollIntoView((Items.IndexOf(SelectedItem) - 1 >= 0) ? Items[Items.IndexOf(SelectedItem) - 1] : SelectedItem);
                }
            }

            LastSelectedItem = SelectedItem;

            base.OnSelectionChanged(e);
        }
    }
}
