/*
 * Builds one tag predicate from a tag filter's entries and stores it on that filter. The entries
 * are ordered by descending item priority and then folded left to right into a single expression.
 * An entry with an And operator or no operator is joined with And, and an entry with an Or
 * operator is joined with Or. Equal requires the entity to carry the filter's tag, NotEqual
 * requires it to lack that tag, and any other compare operator adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorObjectLib.ObjectModelObject;
using LinqKit;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using System.Linq.Expressions;

namespace DalvoFen.FilterObjects
{
    public static partial class ListFilterHandler
    {
        /// <typeparam name="T">Entity</typeparam>
        /// <param name="listFilterObjectTag">The filter object to contain the filter object and the predicate.</param>
        public static void AddPredicateTag<T>(this ListFilterObjectTag listFilterObjectTag) where T : OmDataEntity
        {
            // Starting from false lets a leading or-term stand alone; a leading and-term starts
            // from true instead (set below), so it also stands alone.
            Expression<Func<T, bool>> predicateTag = PredicateHelper.CreateFalsePredicate<T>();

            // The fold has no precedence, so this order decides grouping; e.g. entries [Or A, And
            // B] give (false or A) and B. OrderByDescending is stable, so entries with equal
            // priority keep their input order.
            List<Tuple<Expression<Func<T, bool>>, ListFilterObject, LogicalOperator?>> sortedFilterObjects = listFilterObjectTag.FilterObjects.OrderByDescending(l => (int)ItemHelper.GetItemPrio(l.Item2.Type)).ToList();
            // With zero entries the predicate stays false, so no entity matches.
            if ((sortedFilterObjects.Count > 0) && ((sortedFilterObjects[0].Item3 == null) || (sortedFilterObjects[0].Item3 == LogicalOperator.And)))
                predicateTag = d => true;

            foreach (Tuple<Expression<Func<T, bool>>, ListFilterObject, LogicalOperator?> filterObject in sortedFilterObjects)
            {
                if ((filterObject.Item3 == null) || (filterObject.Item3 == LogicalOperator.And))
                {
                    switch (filterObject.Item2.Operator)
                    {
                        case CompareOperator.Equal:
                            // Every term tests the tag id of the containing filter, not a value
                            // taken from the entry itself.
                            predicateTag = predicateTag.And(d => d.DataTags.Any(t => t.TagId == listFilterObjectTag.Tag.Id));
                            break;
                        case CompareOperator.NotEqual:
                            // All over an empty DataTags collection is true, so entities with no
                            // tags pass a NotEqual term.
                            predicateTag = predicateTag.And(d => d.DataTags.All(t => t.TagId != listFilterObjectTag.Tag.Id));
                            break;
                    }
                }
                else
                {
                    switch (filterObject.Item2.Operator)
                    {
                        case CompareOperator.Equal:
                            predicateTag = predicateTag.Or(d => d.DataTags.Any(t => t.TagId == listFilterObjectTag.Tag.Id));
                            break;
                        case CompareOperator.NotEqual:
                            predicateTag = predicateTag.Or(d => d.DataTags.All(t => t.TagId != listFilterObjectTag.Tag.Id));
                            break;
                    }
                }
            }

            listFilterObjectTag.PredicateTag = predicateTag;
        }
    }
}
