/*
 * Wraps a caller-supplied equality delegate and hash delegate as an IEqualityComparer<T>, so
 * hashed collections and LINQ set operations can compare items by custom rules.
 */
using System;
using System.Collections.Generic;

namespace JalneRio.SyncFromServer
{
    public class FuncComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _funcEquals;
        private readonly Func<T, int> _hashFunc;

        /// <summary>
        /// Both delegates must agree: items that funcEquals treats as equal need the same hash, or
        /// hashed lookups will miss matches.
        /// </summary>
        public FuncComparer(Func<T, T, bool> funcEquals, Func<T, int> hashFunc)
        {
            this._funcEquals = funcEquals;
            this._hashFunc = hashFunc;
        }

        public bool Equals(T item1, T item2)
        {
            return this._funcEquals(item1, item2);
        }

        public int GetHashCode(T item)
        {
            return this._hashFunc(item);
        }
    }
}
