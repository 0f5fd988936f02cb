/*
 * Turns the rights and tag groups of a list filter into LINQ predicates over data entities, and
 * reads document extension and organisation unit type groups into plain lists. Each filter entry
 * is three-state: FilterActive true means the item must match, null means it must not match, and
 * false means the entry is skipped. The two Fill methods build one predicate per qualifying group
 * and AND it onto the caller's expression through the ref parameter, so separate groups always
 * narrow the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LinqKit;
using PrisaRio;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.Manager;

namespace DalvoFen.FilterObjects
{
    public static partial class ListFilterHandler
    {
        public static void FillGroupRightExpression<T>(ListFilter filter, OmConnection currentConnection,
            ref Expression<Func<T, bool>> expression) where T : OmDataEntity
        {
            if (filter?.FilterGroups == null)
            {
                return;
            }

            // Groups of other types in FilterGroups are ignored by this method.
            var rightFilters = filter.FilterGroups.Where(f => f is ListFilterGroupRight);

            using (var roleManager = new OmRoleManager(currentConnection))
            {
                // Groups whose entries are all switched off (false) add nothing, so they are
                // skipped before any predicate is built.
                foreach (var source in rightFilters.Select(item => item as ListFilterGroupRight).
                             Where(item =>
                                 item.RightFilters.Any(r => r.FilterActive != false)))
                {
                    // LinqKit's starter is true for an AND group and false for an OR group, so the
                    // first And or Or call behaves as if it began the chain.
                    var predicateRight = PredicateBuilder.New<T>(source.AndLinkedGroup).DefaultExpression;

                    foreach (var right in source.RightFilters.Where(f => f.FilterActive != false))
                    {
                        // ToList pulls the role ids into memory while the role manager is still
                        // open, because the expression that captures them is used after the
                        // manager is disposed.
                        var rightRoles = roleManager.GetUserRoles(right.LegitimateId).Select(r => r.Id).ToList();

                        Expression<Func<T, bool>> rightExpression;
                        switch (right.FilterActive)
                        {
                            case true:
                                // A right matches only if every requested bit is present: for
                                // example, requested 0b0101 matches granted 0b0111 but not 0b0100.
                                // DateTime.Now lives inside the expression, so the validity window
                                // is checked when the query runs. The grant may be to the
                                // legitimate itself or to any of its roles.
                                rightExpression = item => item.DataRights.Any(r =>
                                    (r.Rights & right.Right) == right.Right && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) &&
                                    (r.ValidTo == null || r.ValidTo >= DateTime.Now) &&
                                    (r.LegitimateId == right.LegitimateId || rightRoles.Contains(r.LegitimateId)));

                                predicateRight = source.AndLinkedGroup
                                    ? predicateRight.And(rightExpression)
                                    : predicateRight.Or(rightExpression);

                                break;
                            // Null asks for items with no such valid grant, so the same test is
                            // negated.
                            case null:
                                rightExpression = item => !item.DataRights.Any(r =>
                                    (r.Rights & right.Right) == right.Right && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) &&
                                    (r.ValidTo == null || r.ValidTo >= DateTime.Now) &&
                                    (r.LegitimateId == right.LegitimateId || rightRoles.Contains(r.LegitimateId)));

                                predicateRight = source.AndLinkedGroup
                                    ? predicateRight.And(rightExpression)
                                    : predicateRight.Or(rightExpression);
                                break;
                        }
                    }

                    // Each group is ANDed with the caller's expression, whatever its inner AND or
                    // OR linking.
                    expression = expression.And(predicateRight);
                }
            }
        }

        public static void FillGroupTagExpression<T>(ListFilter filter, OmConnection currentConnection,
            ref Expression<Func<T, bool>> expression) where T : OmDataEntity
        {
            if (filter?.FilterGroups == null)
            {
                return;
            }

            var tagFilters = filter.FilterGroups.Where(f => f is ListFilterGroupTag);

            foreach (var source in tagFilters.Select(item => item as ListFilterGroupTag).
                         Where(g =>
                             g.TagList.Any(t => t.FilterActive != false)))
            {
                var predicateTag = PredicateBuilder.New<T>(source.AndLinkedGroup).DefaultExpression;

                // Entries without a Tag are dropped, and entries set to false fall into neither
                // list.
                var tagsWith = source.TagList.Where(c => c.FilterActive == true && c.Tag != null).ToList();
                var tagsWithout = source.TagList.Where(c => !c.FilterActive.HasValue && c.Tag != null).ToList();

                if (source.AndLinkedGroup)
                {
                    // Tag links marked DeletedInOfflineMode are treated as if the tag were absent.
                    tagsWith.ForEach(t => predicateTag = predicateTag.And(item => item.DataTags.Any(dt => dt.TagId == t.Tag.Id && !dt.DeletedInOfflineMode)));
                    tagsWithout.ForEach(t => predicateTag = predicateTag.And(item => !item.DataTags.Any(dt => dt.TagId == t.Tag.Id && !dt.DeletedInOfflineMode)));
                }
                else
                {
                    tagsWith.ForEach(t => predicateTag = predicateTag.Or(item => item.DataTags.Any(dt => dt.TagId == t.Tag.Id && !dt.DeletedInOfflineMode)));
                    tagsWithout.ForEach(t => predicateTag = predicateTag.Or(item => !item.DataTags.Any(dt => dt.TagId == t.Tag.Id && !dt.DeletedInOfflineMode)));
                }

                // Expand inlines the combined sub-expressions so a query provider can translate
                // the predicate.
                expression = expression.And(predicateTag.Expand());
            }
        }

        /// <summary>
        /// Returns null when there is no filter, no extension group or no search list. Otherwise it
        /// returns the lower-cased active search terms, which may be an empty list.
        /// </summary>
        public static List<string> GetFilterDocumentExtension(ListFilter filter)
        {
            if (filter?.FilterGroups == null)
            {
                return null;
            }

            // Only the first document extension group is read, and any later ones are ignored.
            var filterGroup =
                filter.FilterGroups.FirstOrDefault(f => f is ListFilterGroupDocumentExtension) as
                    ListFilterGroupDocumentExtension;

            if (filterGroup?.SearchList == null)
            {
                return null;
            }

            return filterGroup.SearchList.Where(f => f.FilterActive == true &&
                                                     f.Search != null).Select(c => c.Search.ToLower()).ToList();
        }

        public static List<FilterOrganisationUnitType> GetFilterOrganistionTypes(ListFilter filter)
        {
            if (filter?.FilterGroups == null)
            {
                return null;
            }

            var filterGroup =
                filter.FilterGroups.FirstOrDefault(f => f is ListFilterGroupOrganisationUnitType) as
                    ListFilterGroupOrganisationUnitType;

            if (filterGroup?.TypeFilters == null)
            {
                return null;
            }

            // Only entries explicitly set to true are kept, so false and null entries are both
            // left out here.
            return filterGroup.TypeFilters.Where(t => t.FilterActive == true).Select(t => t.OrganisationUnitType)
                .ToList();
        }
    }
}
