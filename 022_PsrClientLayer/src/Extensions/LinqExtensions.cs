/*
 * Finds positions in any sequence. FindIndex returns the zero-based position of the first match,
 * or -1 when there is none. IndexOf uses FindIndex with the default equality comparer.
 */
using System;
using System.Collections.Generic;


namespace PsrClientLayer.Extensions
{
  public static class LinqExtensions
  {
    public static int FindIndex<T>(this IEnumerable<T> items, Func<T, bool> predicate)
    {
      if (items == null)
        throw new ArgumentNullException(nameof (items));
      if (predicate == null)
        throw new ArgumentNullException(nameof (predicate));
      int index = 0;
      foreach (T item in items)
      {
        if (predicate(item))
          return index;
        ++index;
      }
      return -1;
    }

    public static int IndexOf<T>(this IEnumerable<T> items, T item)
    {
      // Example: IndexOf "b" in a, b, b gives 1, and a null item matches the first null entry.
      return items.FindIndex(i => EqualityComparer<T>.Default.Equals(item, i));
    }
  }
}
