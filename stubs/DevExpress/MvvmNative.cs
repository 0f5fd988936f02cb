// Stands in for DevExpress (DevExpress.Mvvm.Native): the extension methods the callers use.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.Native
{
    public static class MayBe
    {
        /// <summary>Returns null for a null input, else the evaluator's result.</summary>
        public static TR With<TI, TR>(this TI input, Func<TI, TR> evaluator) where TI : class where TR : class
        {
            return input == null ? null : evaluator(input);
        }
    }

    public static class SetPropertyHelper
    {
        /// <summary>Stores a changed value and calls changedCallback; false when the value is equal.</summary>
        public static bool Set<T>(ref T field, T value, Action changedCallback)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            changedCallback?.Invoke();
            return true;
        }
    }

    public static class LinqExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (var item in source)
                action(item);
        }

        /// <summary>The first element with the greatest key; default for an empty sequence.</summary>
        public static T MaxBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            var comparer = Comparer<TKey>.Default;
            T best = default(T);
            TKey bestKey = default(TKey);
            bool first = true;
            foreach (var item in source)
            {
                var key = keySelector(item);
                if (first || comparer.Compare(key, bestKey) > 0)
                {
                    best = item;
                    bestKey = key;
                    first = false;
                }
            }
            return best;
        }
    }
}
