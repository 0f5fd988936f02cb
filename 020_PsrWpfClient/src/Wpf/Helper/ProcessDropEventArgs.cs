using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// A drop of one item of a ListView onto a position of the same (or another) list.
    /// OldIndex is -1 when the item is not in the list yet.
    /// </summary>
    public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
    {
        public ProcessDropEventArgs(ObservableCollection<ItemType> itemsSource, ItemType dataItem, int oldIndex, int newIndex, DragDropEffects allowedEffects)
        {
            ItemsSource = itemsSource;
            DataItem = dataItem;
            OldIndex = oldIndex;
            NewIndex = newIndex;
            AllowedEffects = allowedEffects;
        }

        public ObservableCollection<ItemType> ItemsSource { get; }
        public ItemType DataItem { get; }
        public int OldIndex { get; }
        public int NewIndex { get; }
        public DragDropEffects AllowedEffects { get; }
        public DragDropEffects Effects { get; set; } = DragDropEffects.None;
    }
}
