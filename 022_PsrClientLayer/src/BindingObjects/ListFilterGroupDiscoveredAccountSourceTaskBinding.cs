/*
 * Binds a task filter group to an observable collection of task filter bindings. Changes to the
 * collection are written back to the group's TaskFilter until Dispose removes the handler. Clear
 * switches off the AND link and every task filter in the group.
 */
using AlleRo;
using QuaveVia.PsrService;
using System;
using System.Linq;

namespace PsrClientLayer.BindingObjects
{
    public class ListFilterGroupDiscoveredAccountSourceTaskBinding : ListFilterGroupBinding, IDisposable
    {
        public static implicit operator ListFilterGroupDiscoveredAccountSourceTaskBinding(ListFilterGroupDiscoveredAccountSourceTask filterGroup) => new ListFilterGroupDiscoveredAccountSourceTaskBinding(filterGroup);

        public ListFilterGroupDiscoveredAccountSourceTaskBinding(ListFilterGroupDiscoveredAccountSourceTask filterGroup)
            : base(filterGroup)
        {
            // Entries with a null TaskId get no binding, so three filters with one null TaskId
            // give two bindings. Each binding is built with null as its second argument.
            var list = filterGroup.TaskFilter?.Where(f => f.TaskId != null).Select(filterObject => new ListFilterObjectDiscoveredAccountSourceTaskBinding(filterObject, null)).ToList();

            TaskBindings = new AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTaskBinding>();
            if (list is not null)
            {
                TaskBindings.AddRange(list);
            }

            // Attached after the initial fill, so building the binding does not rewrite
            // TaskFilter.
            TaskBindings.CollectionChanged += OnCollectionChanged;
        }

        public override bool AllowChangeAndLinkedGroup => true;
        public AddRangeObservableCollection<ListFilterObjectDiscoveredAccountSourceTaskBinding> TaskBindings { get; }

        /// <summary>
        /// Rebuilds TaskFilter from the bindings, so after any change the entries skipped for a
        /// null TaskId are no longer in the group's list.
        /// </summary>
        private void OnCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            ((ListFilterGroupDiscoveredAccountSourceTask)FilterGroup).TaskFilter = TaskBindings.Select(t => t.ListFilterObject).ToList();
        }

        public override void Clear()
        {
            // Iterates the group's TaskFilter itself, so entries without a TaskId are also reset
            // while they remain in that list.
            if (FilterGroup is ListFilterGroupDiscoveredAccountSourceTask filterGroup)
            {
                filterGroup.AndLinkedGroup = false;
                filterGroup.TaskFilter?.ForEach(i => i.FilterActive = false);
            }
        }

        public void Dispose() => TaskBindings.CollectionChanged -= OnCollectionChanged;
    }
}
