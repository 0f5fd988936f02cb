using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PsrWpfClient.Wpf.Behaviors
{
    /// <summary>
    /// Keeps a view model's selection list (SelectedDatas, SelectedTags, ...) equal to the selected
    /// items of a list box, and runs the view model's selection-changed command after each change.
    /// </summary>
    public static class SelectedItemsBehavior
    {
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.RegisterAttached(
            "SelectedItems", typeof(IList), typeof(SelectedItemsBehavior), new PropertyMetadata(null, OnSelectedItemsChanged));

        public static readonly DependencyProperty SelectionChangedCommandProperty = DependencyProperty.RegisterAttached(
            "SelectionChangedCommand", typeof(ICommand), typeof(SelectedItemsBehavior), new PropertyMetadata(null));

        public static IList GetSelectedItems(DependencyObject obj) => (IList)obj.GetValue(SelectedItemsProperty);

        public static void SetSelectedItems(DependencyObject obj, IList value) => obj.SetValue(SelectedItemsProperty, value);

        public static ICommand GetSelectionChangedCommand(DependencyObject obj) => (ICommand)obj.GetValue(SelectionChangedCommandProperty);

        public static void SetSelectionChangedCommand(DependencyObject obj, ICommand value) => obj.SetValue(SelectionChangedCommandProperty, value);

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is ListBox listBox))
                return;
            listBox.SelectionChanged -= OnSelectionChanged;
            if (e.NewValue != null)
                listBox.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var listBox = (ListBox)sender;
            var selectedItems = GetSelectedItems(listBox);
            if (selectedItems == null)
                return;
            foreach (var item in e.RemovedItems)
                selectedItems.Remove(item);
            foreach (var item in e.AddedItems)
                if (!selectedItems.Contains(item))
                    selectedItems.Add(item);
            var command = GetSelectionChangedCommand(listBox);
            if (command?.CanExecute(null) == true)
                command.Execute(null);
        }
    }
}
