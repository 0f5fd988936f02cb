/*
 * An observable collection tagged with a key; it is filled through the protected Items list, so
 * construction raises no change notifications.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace AlleRo
{
    public class GroupedObservableCollection<TK, T> : ObservableCollection<T>
    {
        public TK Key { get; private set; }

        public GroupedObservableCollection(TK key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                Items.Add(item);
        }
    }
}
