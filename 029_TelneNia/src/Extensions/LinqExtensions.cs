/*
 * Adds index lookups to any sequence, each done in a single forward pass.
 */
using System;
using System.Collections.Generic;

namespace TelneNia.Extensions
{
    public static class LinqExtensions
    {
        /// <summary>
        /// Returns the zero-based position of the first matching element, or -1 if none matches.
        /// For example, searching {5, 8, 8} for 8 returns 1.
        /// </summary>
        public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (predicate == null) throw new ArgumentNullException(nameof(predicate));

            int retVal = 0;
            foreach (var item in items)
            {
                if (predicate(item)) return retVal;
                retVal++;
            }
            return -1;
        }

        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            // Uses the type's default equality comparer, so a null item can be searched for as
            // well.
            return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
        }
    }
}
