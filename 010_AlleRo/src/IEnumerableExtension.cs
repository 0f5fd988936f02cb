/*
 * LINQ-style helpers that turn sequences into collections, test for emptiness, flatten per-item
 * results, pick the first non-null projection, split sequences into chunks and filter against a
 * second list. SplitList and BuildListPartially work together: BuildListPartially splits the input
 * into chunks, calls a batch function once per chunk and joins the non-empty results in chunk
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace AlleRo
{
    public static class IEnumerableExtension
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable) where T : class
        {
            return new ObservableCollection<T>(enumerable);
        }

        // like any but negated
        public static bool Empty<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate = null) where T : class
        {
            return predicate != null ? !enumerable.Any(predicate) : !enumerable.Any();
        }

        public static List<TResult> BuildList<T, TResult>(this IEnumerable<T> enumerable,
            Func<T, IEnumerable<TResult>> function)
            where T : class
            where TResult : class
        {
            var results = new List<TResult>();
            foreach (var item in enumerable)
                results.AddRange(function.Invoke(item));

            return results;
        }

        /// <summary>
        /// Stops at the first item whose projection is not null, so later items are never passed to
        /// function. Returns null when no item qualifies or the input is empty.
        /// </summary>
        public static TResult FirstOf<T, TResult>(this IEnumerable<T> enumerable, Func<T, TResult> function) where T : class where TResult : class
        {
            foreach (var item in enumerable)
            {
                var res = function.Invoke(item);
                if (res != null)
                    return res;
            }
            return null;
        }
        
        public static List<List<T>> SplitList<T>(this IEnumerable<T> values, int groupSize, int? maxCount = null)
        {
            var result = new List<List<T>>();

            var valueArray = values as T[] ?? values.ToArray();
            // A sequence no longer than groupSize becomes a single group, and maxCount is ignored
            // in that case. An empty sequence yields one empty list.
            if (valueArray.Count() <= groupSize)
                result.Add(valueArray.ToList());
            else
            {
                var groupList = valueArray.ToList();

                var startIndex = 0;
                var totalCount = groupList.Count;
                // maxCount is compared with the start index, so it caps the items started on
                // rather than the number of groups. With 10 items, groupSize 3 and maxCount 5,
                // groups start at 0 and 3 and the loop stops at 6, giving six items.
                while (startIndex < totalCount && (maxCount == null || startIndex < maxCount))
                {
                    // The last group takes whatever is left, so 10 items with groupSize 3 give
                    // groups of 3, 3, 3 and 1.
                    var takeCount = startIndex + groupSize > totalCount ? totalCount - startIndex : groupSize;
                    result.Add(groupList.GetRange(startIndex, takeCount));
                    startIndex += takeCount;
                }
            }

            return result;
        }

        public static List<TResult> BuildListPartially<T, TResult>(this IEnumerable<T> values,
            Func<List<T>, IList<TResult>> func, int splitCount)
        {
            var splitLists = values.SplitList(splitCount);

            var result = new List<TResult>();
            foreach (var list in splitLists)
            {
                var splitResult = func.Invoke(list);
                // Batch results that are null or empty are skipped.
                if (splitResult != null && splitResult.Any())
                    result.AddRange(splitResult);
            }

            return result;
        }

        /// <summary>
        /// Keeps an item only if sortOutFunc returns true for every element of otherList that the
        /// comparer deems equal to it. An item with no equal element in otherList is always kept.
        /// </summary>
        public static List<T> SortOutEqualItemsBy<T>(this IEnumerable<T> list, IList<T> otherList,
            Func<T, T, bool> sortOutFunc, IEqualityComparer<T> comparer)
        {
            var adjustedList = new List<T>();
            foreach (var item in list)
            {
                var matchingItems = otherList.Where(x => comparer.Equals(x, item)).ToList();

                var matches = true;
                foreach (var matchingItem in matchingItems)
                {
                    if (!sortOutFunc(item, matchingItem))
                    {
                        matches = false;
                        break;
                    }
                }
                if (matches)
                    adjustedList.Add(item);
            }

            return adjustedList;
        }

        public static List<T> GetMatchingItems<T>(this IEnumerable<T> list, T item, IEqualityComparer<T> comparer)
        {
            return list.Where(x => comparer.Equals(x, item)).ToList();
        }

        public static T GetFirstMatchingItem<T>(this IEnumerable<T> list, T item,
            IEqualityComparer<T> comparer)
        {
            return list.FirstOrDefault(x => comparer.Equals(x, item));
        }
    }
}
