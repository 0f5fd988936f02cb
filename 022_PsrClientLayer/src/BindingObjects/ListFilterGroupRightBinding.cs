/*
 * Wraps a rights filter group so that each right filter becomes a ListFilterObjectRightBinding in
 * an observable collection. Each change to that collection is written back as a new RightFilters
 * list. The collection is filled before the handler is attached, so construction does not rewrite
 * RightFilters. Initialize, called after construction, looks up each entry's legitimate id among
 * cached organisation units first and roles second, and takes its display text and image from the
 * match. Clear resets each entry to a blank read-right filter instead of removing it.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using AlleRo;
using PsrClientLayer.Extensions;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects;

public class ListFilterGroupRightBinding : ListFilterGroupBinding, IDisposable
{
    public static implicit operator ListFilterGroupRightBinding(ListFilterGroupRight filterGroupRight) => new(filterGroupRight);

    public ListFilterGroupRightBinding(ListFilterGroupRight filterGroupRight)
    : base(filterGroupRight)
    {
        var rightList = filterGroupRight.RightFilters?.Select(objectLogbook => new ListFilterObjectRightBinding(objectLogbook)).ToList();
        RightBindings = [];

        if (rightList != null)
            RightBindings.AddRange(rightList);

        RightBindings.CollectionChanged += OnCollectionChanged;
    }

    public override bool AllowChangeAndLinkedGroup => true;

    public AddRangeObservableCollection<ListFilterObjectRightBinding> RightBindings { get; }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupRight)FilterGroup).RightFilters = RightBindings.Select(t => t.ListFilterObject).ToList();

    public void Initialize()
    {
        // Returns when there are no bindings; the Count == null test covers a null collection.
        if (RightBindings?.Count == null || RightBindings.Count == 0)
            return;

        foreach (var binding in RightBindings!)
        {
            if (binding.ListFilterObject?.LegitimateId != null)
            {
                // The cast applies only to the organisation unit result. When that result is null
                // the role cache is tried, and when both are null, or Session is null, the entry
                // keeps its current text and image.
                var data = (JalrotorData)Session?.OrganisationUnitHandler!.GetCachedOrganisationUnit(binding.ListFilterObject.LegitimateId)
                    ?? Session?.RoleHandler!.GetCachedRole(binding.ListFilterObject.LegitimateId);

                if (data != null)
                {
                    binding.DisplayText = data.DataName();
                    binding.ObjectImageSource = data.GetImage();
                }
            }
        }
    }

    public override void Clear()
    {
        if (FilterGroup == null)
            return;

        FilterGroup.AndLinkedGroup = false;

        if (RightBindings == null)
            return;

        // Entries are reset in place rather than removed, so no CollectionChanged fires and
        // RightFilters is not rebuilt.
        foreach (var listFilterObject in RightBindings)
        {
            listFilterObject.ListFilterObject.FilterActive = false;
            listFilterObject.DisplayText = null;
            listFilterObject.ObjectImageSource = null;
            listFilterObject.RightDisplayText = RightHandlerResource.RightRead;
            listFilterObject.ListFilterObject.Right = Rights.RightRead;
            listFilterObject.ListFilterObject.LegitimateId = Guid.Empty;
            listFilterObject.ListFilterObject.FilterActive = false;
            listFilterObject.ListFilterObject.CheckRightKey = false;
            listFilterObject.ListFilterObject.OwnerRight = false;
        }
    }

    public void Dispose() => RightBindings.CollectionChanged -= OnCollectionChanged;
}
