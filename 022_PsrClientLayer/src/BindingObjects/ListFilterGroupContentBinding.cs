/*
 * Wraps a content filter group so its SearchList can be shown and edited as an observable
 * collection of ListFilterObjectContentBinding. Any later change to ContentBindings rebuilds the
 * model's SearchList from the wrappers' ListFilterObject values. Clear resets the search settings
 * of every entry, and Dispose detaches the write-back.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
	public class ListFilterGroupContentBinding : ListFilterGroupBinding, IDisposable
	{
		/// <summary>
		/// Each conversion builds a fresh wrapper with its own collection and subscription; nothing
		/// is cached.
		/// </summary>
		public static implicit operator ListFilterGroupContentBinding(ListFilterGroupContent listFilterGroupContent)
		{
			return new ListFilterGroupContentBinding(listFilterGroupContent);
		}

		public ListFilterGroupContentBinding(ListFilterGroupContent listFilterGroupContent) : base(listFilterGroupContent)
		{
			// A null SearchList leaves collection null, so the wrapper starts with no bindings.
			List<ListFilterObjectContentBinding> collection = listFilterGroupContent.SearchList?.Select(dataObject => new ListFilterObjectContentBinding(dataObject))?.ToList();
			ContentBindings = new AddRangeObservableCollection<ListFilterObjectContentBinding>();
			if (collection != null)
			{
				ContentBindings.AddRange(collection);
			}
			// The handler is subscribed only after the initial fill, so building the wrapper never
			// writes back to the model.
			ContentBindings.CollectionChanged += OnCollectionChanged;
		}

		public override Boolean AllowChangeAndLinkedGroup => true;

		public AddRangeObservableCollection<ListFilterObjectContentBinding> ContentBindings { get; }

		/// <summary>
		/// Replaces SearchList with a new list in ContentBindings order; for example, removing the
		/// second of three bindings leaves the first and third.
		/// </summary>
		private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			((ListFilterGroupContent)FilterGroup).SearchList = ContentBindings.Select(l => l.ListFilterObject).ToList();
		}

		public override void Clear()
		{
			ListFilterGroupContent listFilterGroupContent = (ListFilterGroupContent)FilterGroup;
			// When FilterGroup is null, this returns before anything is reset, and AndLinkedGroup
			// is left as it was.
			if (listFilterGroupContent == null)
			{
				return;
			}
			listFilterGroupContent.AndLinkedGroup = false;
			foreach (ListFilterObjectContentBinding contentBinding in ContentBindings)
			{
				contentBinding.ListFilterObject.ExtendedSearch = null;
				// The display text is refreshed after ExtendedSearch is cleared but before the
				// other fields are reset.
				contentBinding.UpdateDisplayText();
				contentBinding.ListFilterObject.ExactSearch = false;
				contentBinding.ListFilterObject.SearchTags = false;
				contentBinding.ListFilterObject.SearchOrganisationUnits = false;
				contentBinding.ListFilterObject.Search = string.Empty;
				contentBinding.ListFilterObject.FilterActive = false;
			}
		}

		public void Dispose()
		{
			ContentBindings.CollectionChanged -= OnCollectionChanged;
		}
	}
}
