/*
 * Tab control whose constructor keeps every tab's content cached, disallows merging, shows
 * scrollable headers along the top, and takes its padding, styles and templates from resources.
 * After any change to the item list, it prepares every item's container again. This moves the tag
 * that marks the first tab to whichever item is now at index 0.
 */
using DevExpress.Xpf.Core;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace BridaTix.Controls
{
    public class PsrTabControl : DXTabControl
    {
        public PsrTabControl()
        {
            this.TabContentCacheMode = TabContentCacheMode.CacheAllTabs;
            this.AllowMerging = false;

            this.View = new TabControlScrollView
            {
                HideButtonShowMode = HideButtonShowMode.InAllTabs,
                HeaderLocation = HeaderLocation.Top,
                HeaderOrientation = HeaderOrientation.Horizontal,
                SingleTabItemHideMode = SingleTabItemHideMode.Hide,
                ScrollButtonShowMode = ScrollButtonShowMode.Always
            };

            // Only the top of the separator thickness becomes padding. FindResource throws if a
            // key cannot be resolved, so these resources must be reachable when the control is
            // constructed.
            this.Padding = this.FindResource("TabContentSeparatorBorderThickness") is Thickness separatorBorderThickness ? new Thickness(0, separatorBorderThickness.Top, 0, 0) : new Thickness(0);
            this.ItemContainerStyle = this.FindResource("TabItemStyle") as System.Windows.Style;
            this.ItemHeaderTemplate = this.FindResource("TabItemHeaderTemplate") as DataTemplate;
            this.ItemTemplate = this.FindResource("TabItemContentTemplate") as DataTemplate;

            this.ItemsChanged += OnItemsChanged;
        }

        /// <summary>
        /// Existing containers keep the tag set when they were first prepared. After an insert or
        /// removal at the front, the tags would no longer match positions, so the tags are
        /// reassigned by current index for every item.
        /// </summary>
        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
            foreach (var item in this.Items)
            {
                this.PrepareContainerForItemOverride(this.ItemContainerGenerator.ContainerFromItem(item), item);
            }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
                 
            if (!(element is DXTabItem tabItem))
                return;

            var index = this.ItemContainerGenerator.IndexFromContainer(element);
            // Index 0 gets FirstTabItemTagText and every other tab an empty string, so the first
            // tab can be told apart by its Tag.
            tabItem.Tag = index == 0 ? FirstTabItemTagText : string.Empty;
        }

        public const string FirstTabItemTagText = @"FirstItem";
    }
}
