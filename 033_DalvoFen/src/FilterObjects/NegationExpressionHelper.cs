using System;
using System.Linq;
using System.Linq.Expressions;

namespace DalvoFen.FilterObjects
{
    /// <summary>
    /// Negates expression trees rather than compiled delegates, so the results can still be
    /// translated by an Entity Framework query provider.
    /// </summary>
    public static class NegationExpressionHelper
    {
        /// <summary>
        /// Filters a sequence of values, that do not match the given predicate.
        /// </summary>
        /// <example>
        /// Will filter values that containg "Bar" or "Baz"
        /// var query = Enumerable.Range(0, 50).Select(i => "Foo" + i + "Bar" + i + "Baz").AsQueryable();
        /// 
        ///     query.WhereNot(v => v.Contains("Bar"))
        ///         .WhereNot(v => v.Contains("Baz"));
        /// </example>
        public static IQueryable<T> WhereNot<T>(this IQueryable<T> queryable, Expression<Func<T, bool>> predicate)
        {
            // Calling WhereNot twice keeps only values that match neither predicate, as in the
            // example.
            return queryable.Where(Invert(predicate));
        }

        /// <summary>
        /// Negates the specified original.
        /// </summary>
        /// <typeparam name="T">The type of the parameter taken by the input expression.</typeparam>
        /// <param name="original">The original expression.</param>
        /// <returns>an expression with negated logic from the original</returns>
        public static Expression<Func<T, bool>> Invert<T>(this Expression<Func<T, bool>> original)
        {
            // The original parameter is reused, so the new body still refers to it; a fresh
            // parameter would leave the body unbound.
            return Expression.Lambda<Func<T, bool>>(Expression.Not(original.Body), original.Parameters.Single());
        }
    }
}
