using System.Collections.Specialized;

namespace PsrClientLayer.Utils
{
    /// <summary>
    /// Observable copy of another observable dictionary that follows each change of its source.
    /// </summary>
    public class LinkedObservableDictionary<TKey, TValue> : ObservableDictionary<TKey, TValue>
    {
        private readonly ObservableDictionary<TKey, TValue> _source;

        public LinkedObservableDictionary(ObservableDictionary<TKey, TValue> source) : base(source)
        {
            _source = source;
            _source.CollectionChanged += OnSourceChanged;
        }

        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            base.Clear();
            AddRange(_source);
        }
    }
}
