using System;

namespace PsrOfflineWpfClient.Wpf.Interfaces
{
    /// <summary>
    /// Event data carrying one value.
    /// </summary>
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
