using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using AlleRo;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds a form filter group's FormFilters to an observable collection sorted by form name.
    /// </summary>
    public class ListFilterGroupFormBinding : ListFilterGroupBinding, IDisposable
	{
        public static implicit operator ListFilterGroupFormBinding(ListFilterGroupForm listFilterGroupForm) => new ListFilterGroupFormBinding(listFilterGroupForm);

		public ListFilterGroupFormBinding(ListFilterGroupForm listFilterGroupForm) : base(listFilterGroupForm)
		{
            // Sorts the model's own list so that the group and the UI show forms in the same
            // order. A filter with a null Form throws here; a null FormFilters stays null.
            listFilterGroupForm.FormFilters = listFilterGroupForm.FormFilters?.OrderBy(x => x.Form.Name).ToList();

            var formQueryBindings = listFilterGroupForm.FormFilters?.Select(objectForm => new ListFilterObjectFormBinding(objectForm))?.ToList() ?? new List<ListFilterObjectFormBinding>();
            ObjectFormBindings = new AddRangeObservableCollection<ListFilterObjectFormBinding>();
            // A null FormFilters list yields an empty set of bindings.
            ObjectFormBindings.AddRange(formQueryBindings);
            ObjectFormBindings.CollectionChanged += OnCollectionChanged;
        }

        public override Boolean AllowChangeAndLinkedGroup => true;

        public AddRangeObservableCollection<ListFilterObjectFormBinding> ObjectFormBindings { get; }

        /// <summary>
        /// Every collection change replaces FormFilters with the bindings' objects, in their
        /// current order.
        /// </summary>
        private void OnCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e) => ((ListFilterGroupForm)FilterGroup).FormFilters = ObjectFormBindings.Select(l => l.ListFilterObject).ToList();

        /// <summary>
        /// Switches off AND linking and deactivates every form filter.
        /// </summary>
        public override void Clear()
		{
			var listFilterGroupForm = (ListFilterGroupForm)FilterGroup;

			if (listFilterGroupForm == null) return;

			listFilterGroupForm.AndLinkedGroup = false;

			listFilterGroupForm.FormFilters?.ForEach(f =>
			{
				f.FilterActive = false;
			});
		}

        public void Dispose() => ObjectFormBindings.CollectionChanged -= OnCollectionChanged;
    }
}
