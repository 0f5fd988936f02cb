/*
 * Carries the complete current list of tag items to handlers of an items-changed event.
 */
using System;
using System.Collections;

namespace BridaTix.Controls
{
    public class TagControlItemsChangedEventArgs : EventArgs
    {
        public TagControlItemsChangedEventArgs(IList allTagItems)
        {
            AllTagItems = allTagItems;
        }

        public IList AllTagItems { get; }
    }
}
