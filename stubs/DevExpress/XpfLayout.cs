// Stands in for DevExpress (DevExpress.Xpf.LayoutControl, DevExpress.Xpf.Docking): layout panels and the dock manager.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.LayoutControl
{
    public static class FrameworkElementExtensions
    {
        public static Size GetMaxSize(this FrameworkElement element) => new Size(element.MaxWidth, element.MaxHeight);
    }

    public class LayoutControlBase : PanelBase
    {
        public bool DragScrolling { get; set; } = true;
    }

    public class LayoutGroup : LayoutControlBase
    {
        public static readonly DependencyProperty IsCollapsedProperty =
            DependencyProperty.Register("IsCollapsed", typeof(bool), typeof(LayoutGroup), new PropertyMetadata(false,
                (d, e) => (((bool)e.NewValue) ? ((LayoutGroup)d).Collapsed : ((LayoutGroup)d).Expanded)?.Invoke(d, EventArgs.Empty)));

        public bool IsCollapsed { get { return (bool)GetValue(IsCollapsedProperty); } set { SetValue(IsCollapsedProperty, value); } }
        public Orientation Orientation { get; set; }

        public event EventHandler Collapsed;
        public event EventHandler Expanded;

        protected virtual GroupBox CreateGroupBox() => new GroupBox();
    }

    public class LayoutControl : LayoutGroup { }
    public class DockLayoutControl : LayoutControlBase { }
    public class FlowLayoutControl : LayoutControlBase { }
    public class ElementSizer : FrameworkElement { }

    public enum GroupBoxState { Normal, Minimized, Maximized }

    public class GroupBox : HeaderedContentControl
    {
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(GroupBoxState), typeof(GroupBox), new PropertyMetadata(GroupBoxState.Normal));

        public GroupBoxState State { get { return (GroupBoxState)GetValue(StateProperty); } set { SetValue(StateProperty, value); } }
    }
}

namespace DevExpress.Xpf.Docking
{
    public class BaseLayoutItem : ContentControl
    {
        public bool AllowFloat { get; set; } = true;
    }

    public class DocumentPanel : BaseLayoutItem { }

    /// <summary>Hosts dock panels; no panel layout is kept by the stand-in, so a saved layout is empty.</summary>
    public class DockLayoutManager : Control
    {
        public event EventHandler<DevExpress.Xpf.Docking.Base.ItemCancelEventArgs> DockItemClosing;
        public event EventHandler<DevExpress.Xpf.Docking.Base.ItemCancelEventArgs> DockItemStartDocking;

        public void SaveLayoutToStream(Stream stream) => new XElement("DockLayout").Save(stream);
        public void SaveLayoutToXml(string path) => new XElement("DockLayout").Save(path);
        public void RestoreLayoutFromStream(Stream stream) => XElement.Load(stream);
    }

    /// <summary>Names the dock host that shows a view model.</summary>
    public static class MVVMHelper
    {
        static readonly ConditionalWeakTable<object, string> targetNames = new ConditionalWeakTable<object, string>();

        public static void SetTargetName(object viewModel, string targetName)
        {
            targetNames.Remove(viewModel);
            targetNames.Add(viewModel, targetName);
        }

        public static string GetTargetName(object viewModel) => targetNames.TryGetValue(viewModel, out var name) ? name : null;
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public class ItemCancelEventArgs : EventArgs
    {
        public BaseLayoutItem Item { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
    }
}
