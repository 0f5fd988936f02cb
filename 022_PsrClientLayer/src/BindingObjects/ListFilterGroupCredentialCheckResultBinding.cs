/*
 * Wraps a credential-check-result filter group for data binding. The constructor turns each child
 * result into a ListFilterObjectCredentialCheckResultBinding and places it in an observable
 * collection. Clear resets the underlying group and its results. Nothing is subscribed to the
 * collection, so adding or removing bindings does not change the group's CredentialCheckResults.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupCredentialCheckResultBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// Every conversion builds a new binding, so converting the same group twice gives two
        /// independent collections.
        /// </summary>
        public static implicit operator ListFilterGroupCredentialCheckResultBinding(ListFilterGroupCredentialCheckResult group) => new ListFilterGroupCredentialCheckResultBinding(group);

        public ListFilterGroupCredentialCheckResultBinding(ListFilterGroupCredentialCheckResult group)
            : base(group)
        {
            // A null result list yields null here, which leaves the collection below empty rather
            // than null.
            var list = group.CredentialCheckResults?.Select(result => new ListFilterObjectCredentialCheckResultBinding(result)).ToList();

            CredentialCheckResultBindings = new AddRangeObservableCollection<ListFilterObjectCredentialCheckResultBinding>();
            if (list is not null)
            {
                CredentialCheckResultBindings.AddRange(list);
            }
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectCredentialCheckResultBinding> CredentialCheckResultBindings { get; }

        public override void Clear()
        {
            // Clear works on the service objects, not on the bindings, and does nothing when
            // FilterGroup holds another group type.
            if (FilterGroup is ListFilterGroupCredentialCheckResult filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.AndLinkedGroup = false;
                filterGroup.CredentialCheckResults?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() { }
    }
}
