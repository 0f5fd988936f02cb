using System;
using System.Linq;
using System.Linq.Expressions;

namespace PsrClientLayer.Extensions
{
    /// <summary>
    /// Negates a queryable
    /// </summary>
    public static class NegationExpressionHelper
    {
        /// <summary>
        /// Negates the where predicate
        /// </summary>
        public static IQueryable<T> WhereNot<T>(this IQueryable<T> queryable, Expression<Func<T, bool>> predicate)
        {
            // Filters to the elements the predicate rejects, e.g. x => x.Active keeps the inactive
            // ones.
            return queryable.Where(predicate.Invert());
        }

        /// <summary>
        /// Inverts the expression (predicate)
        /// </summary>
        public static Expression<Func<T, bool>> Invert<T>(this Expression<Func<T, bool>> original)
        {
            // The negated body reuses the original parameter, so the result stays a
            // single-parameter lambda that query providers can translate.
            return Expression.Lambda<Func<T, bool>>(Expression.Not(original.Body), original.Parameters.Single());
        }
    }
}
