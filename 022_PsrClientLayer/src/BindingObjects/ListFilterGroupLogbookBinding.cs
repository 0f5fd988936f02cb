/*
 * Wraps a logbook filter group so its LogbookList can be edited through an observable collection
 * of ListFilterObjectLogbookBinding. Each change to that collection writes a rebuilt LogbookList
 * back to the model. Clear resets every logbook entry to its empty state and refreshes the
 * wrappers, and Dispose ends the write-back.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
	public class ListFilterGroupLogbookBinding : ListFilterGroupBinding, IDisposable
	{
		public static implicit operator ListFilterGroupLogbookBinding(ListFilterGroupLogbook listFilterGroupLogbook) => new ListFilterGroupLogbookBinding(listFilterGroupLogbook);

		public ListFilterGroupLogbookBinding(ListFilterGroupLogbook listFilterGroupLogbook) : base(listFilterGroupLogbook)
		{
			// A null LogbookList leaves logbookBindings null and the collection empty.
			var logbookBindings = listFilterGroupLogbook.LogbookList?.Select(objectLogbook => new ListFilterObjectLogbookBinding(objectLogbook))?.ToList();
			LogbookBindings = new AddRangeObservableCollection<ListFilterObjectLogbookBinding>();

			if (logbookBindings != null)
				LogbookBindings.AddRange(logbookBindings);

			// Subscribing after the fill keeps construction from rewriting LogbookList.
			LogbookBindings.CollectionChanged += OnCollectionChanged;
		}

		public override Boolean AllowChangeAndLinkedGroup => true;

		public AddRangeObservableCollection<ListFilterObjectLogbookBinding> LogbookBindings { get; }

		private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupLogbook)FilterGroup).LogbookList = LogbookBindings.Select(l => l.ListFilterObject).ToList();

		public override void Clear()
		{
			// This uses the base FilterGroup directly, without casting it to
			// ListFilterGroupLogbook.
			FilterGroup.AndLinkedGroup = false;

			foreach (ListFilterObjectLogbookBinding logbookBinding in LogbookBindings)
			{
				logbookBinding.ListFilterObject.FilterActive = false;
				logbookBinding.ListFilterObject.OrganisationUnitId = null;
				logbookBinding.ListFilterObject.DatePeriod = ListFilterObjectLogbookDatePeriod.LogbookDatePeriodNone;
				logbookBinding.ListFilterObject.LogbookEvent = JalrotorLogbookEvent.MtoLogbookEventUnknown;
				// UpdateAllFields runs after all four fields are reset, so it sees the cleared
				// values.
				logbookBinding.UpdateAllFields();
			}
		}

		public void Dispose() => LogbookBindings.CollectionChanged -= OnCollectionChanged;
	}
}
