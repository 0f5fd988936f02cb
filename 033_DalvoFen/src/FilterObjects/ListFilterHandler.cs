/*
 * Narrows a caller's predicate for OmApplication queries using application-type filter groups.
 * Each qualifying group is turned into its own predicate from its entries, and that predicate is
 * ANDed onto the ref expression, so every group must hold.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace DalvoFen.FilterObjects
{
    public static partial class ListFilterHandler
    {
        public static void FillApplicationTypeExpression<T>(ListFilter filter,
            ref Expression<Func<T, bool>> expression)
            where T : OmDataEntity
        {
            if (filter is null || filter.FilterGroups is null)
            {
                return;
            }

            // Other entity types leave the expression unchanged, which also keeps the casts below
            // valid.
            if (typeof(T) != typeof(OmApplication))
            {
                return;
            }

            // A group is skipped when all its entries have FilterActive false, since it would
            // contribute nothing.
            var actualFilterGroups =
                filter.FilterGroups.Where(f => f is ListFilterGroupApplicationType)
                    .Select(item => item as ListFilterGroupApplicationType)
                    .Where(g => g.ApplicationTypeFilters.Any(f => f.FilterActive != false));

            foreach (var actualFilterGroup in actualFilterGroups)
            {
                // The seed is true for AND groups and false for OR groups, which is the neutral
                // starting value for each combinator.
                var predicateType = PredicateBuilder.New<T>(actualFilterGroup.AndLinkedGroup).DefaultExpression;

                // FilterActive true means the type must match, null means it is excluded, and
                // false entries are ignored.
                var includeValues = actualFilterGroup.ApplicationTypeFilters.Where(f => f.FilterActive == true)
                    .Select(t => t.ApplicationType).ToList();
                var excludeValues = actualFilterGroup.ApplicationTypeFilters.Where(f => f.FilterActive is null)
                    .Select(t => t.ApplicationType).ToList();

                if (actualFilterGroup.AndLinkedGroup)
                {
                    // For example, an AND group that includes both A and B requires
                    // ApplicationType to equal A and B at once, so no row matches.
                    includeValues.ForEach(_ => predicateType = predicateType.And(c =>
                        ((OmApplication)(OmDataEntity)c).ApplicationType == _));
                    excludeValues.ForEach(_ => predicateType = predicateType.And(c =>
                        ((OmApplication)(OmDataEntity)c).ApplicationType != _));
                }
                else
                {
                    includeValues.ForEach(_ => predicateType = predicateType.Or(c =>
                        ((OmApplication)(OmDataEntity)c).ApplicationType == _));
                    excludeValues.ForEach(_ => predicateType = predicateType.Or(c =>
                        ((OmApplication)(OmDataEntity)c).ApplicationType != _));
                }

                // Expand inlines the combined lambdas so that a LINQ provider can translate the
                // result.
                expression = expression.And(predicateType.Expand());
            }
        }
    }
}
