using System;

namespace AlleRo
{
    /// <summary>
    /// Event data carrying one value.
    /// </summary>
    public class GenericEventArgs<T> : EventArgs
    {
        public GenericEventArgs(T value)
        {
            Parameter = value;
        }

        public T Parameter { get; }
    }
}
