/*
 * Wraps a favourite filter group so that its favourite filter objects appear as an observable list
 * of bindings, and keeps the group's FavouriteList in step with that list. The constructor fills
 * the collection before attaching the handler, so the initial load does not write back. Every
 * later add, remove or reset rebuilds FavouriteList from the bindings. Dispose detaches the
 * handler again.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects;

public class ListFilterGroupFavouriteBinding : ListFilterGroupBinding, IDisposable
{
    public static implicit operator ListFilterGroupFavouriteBinding(ListFilterGroupFavourite filterGroupFavourite) => new(filterGroupFavourite);

    public ListFilterGroupFavouriteBinding(ListFilterGroupFavourite filterGroupFavourite)
    : base(filterGroupFavourite)
    {
        // A null FavouriteList leaves the collection empty instead of failing.
        var listFilterObjectFavouriteList = filterGroupFavourite.FavouriteList?.Select(objectTriggerFavourite => new ListFilterObjectFavouriteBinding(objectTriggerFavourite)).ToList();

        FavouriteBindings = [];

        if (listFilterObjectFavouriteList != null)
            FavouriteBindings.AddRange(listFilterObjectFavouriteList);

        FavouriteBindings.CollectionChanged += OnCollectionChanged;
    }

    public override bool AllowChangeAndLinkedGroup => true;

    public AddRangeObservableCollection<ListFilterObjectFavouriteBinding> FavouriteBindings { get; }

    /// <summary>
    /// Assigns a whole new list on each change, so the group's favourites always come out in the
    /// order of the bindings.
    /// </summary>
    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupFavourite)FilterGroup).FavouriteList = FavouriteBindings.Select(t => t.ListFilterObject).ToList();

    public override void Clear()
    {
        if (FilterGroup is not ListFilterGroupFavourite filterGroupFavourite)
            return;

        // Clear turns AND-linking off and deactivates each favourite, but it removes no entries,
        // so the collection and FavouriteList keep their items.
        filterGroupFavourite.AndLinkedGroup = false;
        filterGroupFavourite.FavouriteList?.ForEach(i => i.FilterActive = false);
    }

    public void Dispose() => FavouriteBindings.CollectionChanged -= OnCollectionChanged;
}
