/*
 * Binding for a valid-state filter group. The constructor wraps each of the group's
 * ValidStateFilters in its own binding and collects them once in ValidStateBindings, so later
 * changes to the group's list are not reflected there. Clear resets the and-link flag and
 * deactivates every filter on the underlying model objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Policy;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using AlleLio.Language;
using static QuaveVia.FolderStructureBase;
using QuaveVia.PsrService;
using PsrSsoLib;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Configuration of a <see cref="ListFilterGroup"/>, resulting in a valid state.
    /// </summary>
    public class ListFilterGroupValidStateBinding : ListFilterGroupBinding, IDisposable
    {
        /// <summary>
        /// create a binding from a <see cref="ListFilterGroupValidState"/>
        /// </summary>
        /// <param name="group"></param>
        public static implicit operator ListFilterGroupValidStateBinding(ListFilterGroupValidState group)
        {
            // Each conversion builds a new binding with its own collection, even for the same
            // group.
            return new ListFilterGroupValidStateBinding(group);
        }

        public ListFilterGroupValidStateBinding(ListFilterGroupValidState group) : base(group)
        {
            // This is null when the group has no filter list; the collection is still created
            // empty, so ValidStateBindings is never null.
            List<ListFilterObjectValidStateBinding> validStates = group.ValidStateFilters?.Select(state => new ListFilterObjectValidStateBinding(state)).ToList();

            ValidStateBindings = new AddRangeObservableCollection<ListFilterObjectValidStateBinding>();

            if (validStates != null)
            {
                // Only the first filter with state ExpiringBefore receives a default date.
                ListFilterObjectValidStateBinding unspecified = validStates.FirstOrDefault(i => i.ListFilterObject.State == ValidState.ExpiringBefore);

                if (unspecified != null)
                {
                    // An existing date is kept; a missing one becomes the local time at
                    // construction.
                    if (unspecified.ListFilterObject.ExpireBefore == null)
                        unspecified.ListFilterObject.ExpireBefore = DateTime.Now;
                }

                ValidStateBindings.AddRange(validStates);
            }
        }

        /// <summary>
        /// bindings
        /// </summary>
        public AddRangeObservableCollection<ListFilterObjectValidStateBinding> ValidStateBindings { get; }

        /// <summary>
        /// Can change the and link of a ValidStateFilter
        /// </summary>
        public override bool AllowChangeAndLinkedGroup => true;

        /// <summary>
        /// unselect all filters and inactiveate filtering
        /// </summary>
        public override void Clear()
        {
            // Acts only when the group is a ListFilterGroupValidState; a null filter list is
            // skipped by the null-conditional call.
            if (FilterGroup is ListFilterGroupValidState group)
            {
                group.AndLinkedGroup = false;
                group.AndLinkedGroup = false;

                group.ValidStateFilters?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose()
        {
        }
    }
}
