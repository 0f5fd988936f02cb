/*
 * Scrolls the list view down by one large increment through its UI Automation scroll pattern every
 * time its items change, whatever the kind of change.
 */
using System.Collections.Specialized;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;


namespace BridaTix.Controls
{
    public class ScrollingListView : ListView
    {
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            IScrollProvider scrollProvider = (IScrollProvider)((ListViewAutomationPeer)UIElementAutomationPeer.CreatePeerForElement(this)).GetPattern(PatternInterface.Scroll);

            ScrollAmount scrollVert = ScrollAmount.LargeIncrement;
            ScrollAmount scrollHoriz = ScrollAmount.NoAmount;

            // Without a scroll pattern, or when nothing can be scrolled vertically, an item change
            // causes no scrolling.
            if ((scrollProvider != null) && scrollProvider.VerticallyScrollable)
            {
                scrollProvider.Scroll(scrollHoriz, scrollVert);
            }
        }

    }

}
