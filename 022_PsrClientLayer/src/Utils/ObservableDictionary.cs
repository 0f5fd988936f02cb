using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Dictionary that tells bound views when its contents change (one Reset per change).
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public ObservableDictionary()
        {
        }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
        {
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public new TValue this[TKey key]
        {
            get => base[key];
            set
            {
                base[key] = value;
                OnChanged();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            base.Add(key, value);
            OnChanged();
        }

        public new bool Remove(TKey key)
        {
            if (!base.Remove(key)) return false;
            OnChanged();
            return true;
        }

        public new void Clear()
        {
            base.Clear();
            OnChanged();
        }

        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            foreach (var item in items)
            {
                base[item.Key] = item.Value;
            }

            OnChanged();
        }

        protected void OnChanged()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
