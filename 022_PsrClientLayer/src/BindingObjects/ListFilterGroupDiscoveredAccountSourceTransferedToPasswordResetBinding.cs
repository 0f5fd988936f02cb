/*
 * Turns a transferred-to-password-reset filter group into bindable form. The constructor wraps
 * each filter in a binding inside an observable collection. Clear resets the group's AND link and
 * the FilterActive flag of each filter. The collection is not observed, so edits to it are not
 * pushed back into TransferedToPasswordResetFilters.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding(ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset transferedToPasswordReset)
            => new ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding(transferedToPasswordReset);

        public ListFilterGroupDiscoveredAccountSourceTransferedToPasswordResetBinding(ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset transferedToPasswordReset)
            : base(transferedToPasswordReset)
        {
            // A null filter list yields null, and the collection created next then stays empty.
            var list = transferedToPasswordReset.TransferedToPasswordResetFilters?.Select(c => new ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding(c)).ToList();

            ResetImportanceBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding>();
            if (list is not null)
            {
                ResetImportanceBindings.AddRange(list);
            }
        }

        public override bool AllowChangeAndLinkedGroup => true;
        /// <summary>
        /// Holds ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding items, one
        /// per TransferedToPasswordResetFilters entry, and is never null.
        /// </summary>
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTransferedToPasswordResetBinding> ResetImportanceBindings { get; }

        public override void Clear()
        {
            // Does nothing if FilterGroup is not this group type; otherwise the reset is applied
            // to the service objects, not to the bindings.
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.AndLinkedGroup = false;
                filterGroup.TransferedToPasswordResetFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() { }
    }
}
