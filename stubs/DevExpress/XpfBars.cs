// Stands in for DevExpress (DevExpress.Xpf.Bars, Ribbon, Navigation, WindowsUI): bar items, ribbon and dialog windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    /// <summary>
    /// Holds the bar items of a window; DXContextMenu attaches a popup menu to any element, shown as its
    /// WPF context menu: one entry a bar item (its content, or else its name) running the item's command.
    /// </summary>
    public class BarManager : Control
    {
        public static readonly DependencyProperty DXContextMenuProperty =
            DependencyProperty.RegisterAttached("DXContextMenu", typeof(PopupMenu), typeof(BarManager), new PropertyMetadata(null, (element, e) =>
            {
                if (element is FrameworkElement frameworkElement && e.NewValue is PopupMenu popupMenu)
                {
                    var contextMenu = new ContextMenu();
                    foreach (BarItem item in popupMenu.Items)
                    {
                        var menuItem = new MenuItem { Header = item.Content ?? item.Name };
                        menuItem.SetBinding(MenuItem.CommandProperty, new System.Windows.Data.Binding(nameof(BarItem.Command)) { Source = item });
                        contextMenu.Items.Add(menuItem);
                    }
                    frameworkElement.ContextMenu = contextMenu;
                }
            }));

        public static void SetDXContextMenu(DependencyObject element, PopupMenu value) => element.SetValue(DXContextMenuProperty, value);
        public static PopupMenu GetDXContextMenu(DependencyObject element) => (PopupMenu)element.GetValue(DXContextMenuProperty);

        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
    }

    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(object), typeof(BarItem), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(BarItem), new PropertyMetadata(null));
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(BarItem), new PropertyMetadata(null));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }
        public ImageSource Glyph { get; set; }
        public ImageSource LargeGlyph { get; set; }
        public KeyGesture KeyGesture { get; set; }
        public bool ShowKeyGesture { get; set; }
        public ICommand Command { get { return (ICommand)GetValue(CommandProperty); } set { SetValue(CommandProperty, value); } }
        public object CommandParameter { get { return GetValue(CommandParameterProperty); } set { SetValue(CommandParameterProperty, value); } }
        public bool IsVisible { get; set; } = true;
        public ObservableCollection<BarItemLink> Links { get; } = new ObservableCollection<BarItemLink>();
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarButtonItem
    {
        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem), new PropertyMetadata(false));
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register("EditValue", typeof(object), typeof(BarEditItem), new PropertyMetadata(null));

        public BaseEditSettings EditSettings { get; set; }
        public double EditWidth { get; set; } = double.NaN;
        public HorizontalAlignment EditHorizontalAlignment { get; set; }
    }

    public class BarSplitButtonItem : BarButtonItem
    {
        private object _popupControl;

        public object PopupControl { get { return _popupControl; } set { _popupControl = value; HeldItems.TakeDataContext(this, value); } }
        public bool ActAsDropDown { get; set; }
    }

    /// <summary>A sub menu: its Items, and one item per entry of ItemLinksSource (built from ItemTemplate).</summary>
    [ContentProperty("Items")]
    public class BarSubItem : BarItem
    {
        public static readonly DependencyProperty ItemLinksSourceProperty =
            DependencyProperty.Register("ItemLinksSource", typeof(object), typeof(BarSubItem), new PropertyMetadata(null));

        /// <summary>
        /// Gives the entries of a sub menu for its look: its Items, then for each entry of ItemLinksSource the
        /// bar item that ItemTemplate holds (in a ContentControl), with the entry as its data.
        /// </summary>
        public static readonly IMultiValueConverter Entries = new EntriesConverter();

        private class EntriesConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                var subItem = (BarSubItem)values[0];
                var entries = new List<BarItem>(subItem.Items);
                foreach (object entry in subItem.ItemLinksSource as IEnumerable ?? new object[0])
                {
                    if (subItem.ItemTemplate?.LoadContent() is ContentControl holder && holder.Content is BarItem item)
                    {
                        holder.DataContext = entry;
                        entries.Add(item);
                    }
                }
                return entries;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        public BarSubItem()
        {
            Items = HeldItems.Of<BarItem>(this);
        }

        public ObservableCollection<BarItem> Items { get; }
        public object ItemLinksSource { get { return GetValue(ItemLinksSourceProperty); } set { SetValue(ItemLinksSourceProperty, value); } }
        public DataTemplate ItemTemplate { get; set; }
    }

    public class BarItemLink : FrameworkContentElement { }

    public class BarButtonItemLink : BarItemLink
    {
        public string BarItemName { get; set; }
    }

    public class BarEditItemLink : BarItemLink
    {
        public Control LinkControl { get; set; }
    }

    [ContentProperty("Items")]
    public class PopupMenu : FrameworkContentElement
    {
        public PopupMenu()
        {
            Items = HeldItems.Of<BarItem>(this);
        }

        public ObservableCollection<BarItem> Items { get; }
        public ObservableCollection<BarItemLink> ItemLinks { get; } = new ObservableCollection<BarItemLink>();
    }

    public class BarPopupBorderControl : ContentControl { }

    /// <summary>
    /// The items of a ribbon, ribbon page, menu or sub menu sit in plain collections, outside the logical tree, so
    /// nothing hands them a DataContext: each item added takes the DataContext of the element that holds it, unless
    /// it has its own (set, bound, or taken from an earlier holder).
    /// </summary>
    internal static class HeldItems
    {
        public static ObservableCollection<T> Of<T>(DependencyObject holder)
        {
            var items = new ObservableCollection<T>();
            items.CollectionChanged += (sender, e) =>
            {
                foreach (object item in e.NewItems ?? new object[0])
                    TakeDataContext(holder, item);
            };
            return items;
        }

        public static void TakeDataContext(DependencyObject holder, object item)
        {
            if (item is DependencyObject element && element.ReadLocalValue(FrameworkElement.DataContextProperty) == DependencyProperty.UnsetValue)
                BindingOperations.SetBinding(element, FrameworkElement.DataContextProperty, new System.Windows.Data.Binding(nameof(FrameworkElement.DataContext)) { Source = holder });
        }
    }

    /// <summary>Sets a property of a bar or ribbon element to a value.</summary>
    public class UpdateAction : DependencyObject
    {
        public string PropertyName { get; set; }
        public object Value { get; set; }
    }
}

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : DXWindow { }

    [ContentProperty("Categories")]
    public class RibbonControl : Control
    {
        static RibbonControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RibbonControl), new FrameworkPropertyMetadata(typeof(RibbonControl)));
            VisibilityProperty.OverrideMetadata(typeof(RibbonControl), new FrameworkPropertyMetadata(Visibility.Visible, null, (d, v) => ((RibbonControl)d).CoerceVisibility(v)));
        }

        public RibbonControl()
        {
            Categories = HeldItems.Of<RibbonDefaultPageCategory>(this);
        }

        public ObservableCollection<RibbonDefaultPageCategory> Categories { get; }

        protected virtual object CoerceVisibility(object value) => value;
    }

    [ContentProperty("Pages")]
    public class RibbonDefaultPageCategory : FrameworkContentElement
    {
        public RibbonDefaultPageCategory()
        {
            Pages = HeldItems.Of<RibbonPage>(this);
        }

        public ObservableCollection<RibbonPage> Pages { get; }
    }

    [ContentProperty("Groups")]
    public class RibbonPage : FrameworkContentElement
    {
        public RibbonPage()
        {
            Groups = HeldItems.Of<RibbonPageGroup>(this);
        }

        public object Caption { get; set; }
        public ObservableCollection<RibbonPageGroup> Groups { get; }
    }

    [ContentProperty("Items")]
    public class RibbonPageGroup : FrameworkContentElement
    {
        public RibbonPageGroup()
        {
            Items = HeldItems.Of<BarItem>(this);
        }

        public object Caption { get; set; }
        public ObservableCollection<BarItem> Items { get; }
    }

    public class RibbonGalleryBarItem : BarItem { }
    public class RibbonStatusBarControl : ContentControl { }
}

namespace DevExpress.Xpf.Navigation
{
    /// <summary>Lists the items to navigate to; the selected one is the current.</summary>
    public class OfficeNavigationBar : ListBox { }
}

namespace DevExpress.Xpf.WindowsUI
{
    public class WinUIDialogWindow : DXWindow
    {
        public WinUIDialogWindow() { }

        public WinUIDialogWindow(string title)
        {
            Title = title;
        }

        public bool? ShowDialogWindow() => ShowDialog();
    }
}
