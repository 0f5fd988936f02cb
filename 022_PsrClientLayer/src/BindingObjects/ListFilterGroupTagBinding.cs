/*
 * Wraps a tag filter group so that its tags appear as an observable list of tag bindings, and
 * rebuilds the group's TagList from that list on every later change. The collection is filled
 * before the handler is attached, so construction does not write back. Dispose detaches the
 * handler.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects;

public class ListFilterGroupTagBinding : ListFilterGroupBinding, IDisposable
{
    public static implicit operator ListFilterGroupTagBinding(ListFilterGroupTag filterGroupTag) => new(filterGroupTag);

    public ListFilterGroupTagBinding(ListFilterGroupTag filterGroupTag)
    : base(filterGroupTag)
    {
        var tagList = filterGroupTag.TagList?.Select(filterObjectTag => new ListFilterObjectTagBinding(filterObjectTag)).ToList();

        TagBindings = [];

        if (tagList != null)
            TagBindings.AddRange(tagList);

        TagBindings.CollectionChanged += OnCollectionChanged;
    }

    public override bool AllowChangeAndLinkedGroup => true;

    public AddRangeObservableCollection<ListFilterObjectTagBinding> TagBindings { get; }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupTag)FilterGroup).TagList = TagBindings.Select(t => t.ListFilterObject).ToList();

    public override void Clear()
    {
        // When the group is not a tag group, Clear does nothing. Otherwise it turns AND-linking
        // off and deactivates each tag, and it leaves the list's entries in place.
        if (FilterGroup is not ListFilterGroupTag filterGroupTag)
            return;

        filterGroupTag.AndLinkedGroup = false;
        filterGroupTag.TagList?.ForEach(i => i.FilterActive = false);
    }

    public void Dispose() => TagBindings.CollectionChanged -= OnCollectionChanged;
}
