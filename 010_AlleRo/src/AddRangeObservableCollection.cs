using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace AlleRo
{
    /// <summary>
    /// Observable collection that adds many items with one Reset notification.
    /// </summary>
    public class AddRangeObservableCollection<T> : ObservableCollection<T>
    {
        public AddRangeObservableCollection()
        {
        }

        public AddRangeObservableCollection(IEnumerable<T> collection) : base(collection)
        {
        }

        /// <summary>
        /// Replaces all items with the given ones, with one Reset notification.
        /// </summary>
        public void SetRange(IEnumerable<T> items)
        {
            Items.Clear();
            AddRange(items ?? new T[0]);
        }

        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
                Items.Add(item);

            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
