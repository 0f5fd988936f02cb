// Stands in for DevExpress (DevExpress.Xpf.Core and its Native/Serialization namespaces): windows, tabs and helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
        public DXWindow()
        {
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, (s, e) => OnClose()));
        }

        /// <summary>Runs when the window's close button is used; closes the window.</summary>
        protected virtual void OnClose()
        {
            Close();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The title bar's close button, Alt+F4 and the system menu send SC_CLOSE; they take
            // OnClose's path too. A Close() from code does not.
            HwndSource.FromHwnd(new WindowInteropHelper(this).Handle)?.AddHook(OnWindowMessage);
        }

        private IntPtr OnWindowMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            const int WM_SYSCOMMAND = 0x0112, SC_CLOSE = 0xF060;
            if (msg == WM_SYSCOMMAND && (wParam.ToInt64() & 0xFFF0) == SC_CLOSE)
            {
                handled = true;
                OnClose();
            }
            return IntPtr.Zero;
        }
    }

    public class WaitIndicator : ContentControl { }

    /// <summary>The registered themes; the stand-in ships none.</summary>
    public class Theme
    {
        public Theme(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public static List<Theme> Themes { get; } = new List<Theme>();
    }

    public static class ApplicationThemeHelper
    {
        public static string ApplicationThemeName { get; set; }
    }

    /// <summary>Raises ItemsChanged when its items change; its item containers are DXTabItems.</summary>
    public class DXTabControl : ItemsControl
    {
        public static readonly DependencyProperty TabContentCacheModeProperty =
            DependencyProperty.Register("TabContentCacheMode", typeof(TabContentCacheMode), typeof(DXTabControl), new PropertyMetadata(TabContentCacheMode.None));
        public static readonly DependencyProperty AllowMergingProperty =
            DependencyProperty.Register("AllowMerging", typeof(bool), typeof(DXTabControl), new PropertyMetadata(true));
        public static readonly DependencyProperty ViewProperty =
            DependencyProperty.Register("View", typeof(TabControlViewBase), typeof(DXTabControl), new PropertyMetadata(null));
        public static readonly DependencyProperty ItemHeaderTemplateProperty =
            DependencyProperty.Register("ItemHeaderTemplate", typeof(DataTemplate), typeof(DXTabControl), new PropertyMetadata(null));

        public TabContentCacheMode TabContentCacheMode { get { return (TabContentCacheMode)GetValue(TabContentCacheModeProperty); } set { SetValue(TabContentCacheModeProperty, value); } }
        public bool AllowMerging { get { return (bool)GetValue(AllowMergingProperty); } set { SetValue(AllowMergingProperty, value); } }
        public TabControlViewBase View { get { return (TabControlViewBase)GetValue(ViewProperty); } set { SetValue(ViewProperty, value); } }
        public DataTemplate ItemHeaderTemplate { get { return (DataTemplate)GetValue(ItemHeaderTemplateProperty); } set { SetValue(ItemHeaderTemplateProperty, value); } }

        public event NotifyCollectionChangedEventHandler ItemsChanged;

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            ItemsChanged?.Invoke(this, e);
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => item is DXTabItem;
        protected override DependencyObject GetContainerForItemOverride() => new DXTabItem();
    }

    public class DXTabItem : HeaderedContentControl { }

    public abstract class TabControlViewBase : DependencyObject
    {
        public HeaderLocation HeaderLocation { get; set; }
        public HeaderOrientation HeaderOrientation { get; set; }
        public HideButtonShowMode HideButtonShowMode { get; set; }
        public SingleTabItemHideMode SingleTabItemHideMode { get; set; }
    }

    public class TabControlScrollView : TabControlViewBase
    {
        public ScrollButtonShowMode ScrollButtonShowMode { get; set; }
    }

    public enum TabContentCacheMode { None, CacheAllTabs, CacheTabsOnSelecting }
    public enum HideButtonShowMode { NoWhere, InAllTabs, InActiveTab, InHeaderArea, InAllTabsAndHeaderArea, InActiveTabAndHeaderArea }
    public enum HeaderLocation { None, Left, Top, Right, Bottom }
    public enum HeaderOrientation { Default, Horizontal, Vertical }
    public enum SingleTabItemHideMode { Hide, HideAndShowNewItem, Disable }
    public enum ScrollButtonShowMode { Never, Always, AutoHideBothButtons, AutoHideEachButton }

    /// <summary>A panel whose logical children can be listed; it stacks them in its Orientation.</summary>
    public class PanelBase : StackPanel
    {
        public IEnumerable GetLogicalChildren(bool visibleOnly)
        {
            return Children.Cast<UIElement>().Where(c => !visibleOnly || c.Visibility == Visibility.Visible).ToList();
        }
    }

    public class Container : Panel { }
}

namespace DevExpress.Xpf.Core.Native
{
    public class DXImageInfo
    {
        public Uri Uri { get; set; }

        public Uri MakeUri() => Uri;
    }

    /// <summary>Turns a DevExpress image name into its image info; no image set ships with the stand-in, so every name is unknown (null).</summary>
    public class DXImageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => null;
    }

    public static class LayoutHelper
    {
        /// <summary>The first element of the given type in the visual tree below (and including) the element.</summary>
        public static FrameworkElement FindElementByType(FrameworkElement element, Type type)
        {
            if (element == null)
                return null;
            if (type.IsInstanceOfType(element))
                return element;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var found = FindElementByType(VisualTreeHelper.GetChild(element, i) as FrameworkElement, type);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}

namespace DevExpress.Xpf.Core.Serialization
{
    public enum StoreLayoutMode { None, All, UI }

    public static class DXSerializer
    {
        public static readonly DependencyProperty StoreLayoutModeProperty =
            DependencyProperty.RegisterAttached("StoreLayoutMode", typeof(StoreLayoutMode), typeof(DXSerializer), new PropertyMetadata(StoreLayoutMode.UI));

        public static void SetStoreLayoutMode(DependencyObject obj, StoreLayoutMode value) => obj.SetValue(StoreLayoutModeProperty, value);
        public static StoreLayoutMode GetStoreLayoutMode(DependencyObject obj) => (StoreLayoutMode)obj.GetValue(StoreLayoutModeProperty);
    }

    public class AllowPropertyEventArgs : EventArgs
    {
        public AllowPropertyEventArgs(PropertyDescriptor property)
        {
            Property = property;
        }

        public PropertyDescriptor Property { get; }
        public bool Allow { get; set; } = true;
    }
}
