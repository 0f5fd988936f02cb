using System.Collections.Specialized;

namespace TelneNia.Utils
{
    /// <summary>
    /// Observable copy of another observable dictionary that follows each change of its source.
    /// </summary>
    public class LinkedObservableDictionary<TKey, TValue> : ObservableDictionary<TKey, TValue>
    {
        private readonly ObservableDictionary<TKey, TValue> _source;

        public LinkedObservableDictionary(ObservableDictionary<TKey, TValue> source)
        {
            _source = source;
            AddRange(_source);
            _source.CollectionChanged += OnSourceChanged;
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Clear();
            AddRange(_source);
        }
    }
}
