/*
 * Builds LINQ expression predicates over data entities from string search filter objects and folds
 * each into an accumulated predicate with LinqKit's And or Or. Each builder passes
 * ListFilterObjectExecute two actions, each paired with a type test for ListFilterObjectByString:
 * one adds a match on content search or on a visible tag, the other adds its negation. The
 * container overloads take the content expression from the container, together with the
 * extended-search setting. The typed overloads take it from a data instance. The actions reassign
 * the captured predicate parameter, and each builder returns that parameter after
 * ListFilterObjectExecute returns.
 */
using LinqKit;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace DalvoFen.FilterObjects
{
    public static partial class ListFilterHandler
    {
        #region // Container //

        private static Func<ListFilterGroup, bool> IsBindingGroup()
        {
            return f => f is ListFilterGroupDataBinding;
        }

        private static Func<ListFilterGroup, ListFilterGroupDataBinding> ConvertToIListFilterGroupDataBinding()
        {
            return item => item as ListFilterGroupDataBinding;
        }

        private static Func<ListFilterGroupDataBinding, bool> HasActiveIListFilterObject()
        {
            // FilterActive is compared with != false, so a filter counts when it is true or null,
            // and only an explicit false is skipped; an empty BindingFilters yields false.
            return g => g.BindingFilters.Any(t => t.FilterActive != false);
        }

        private static Func<ListFilterObjectDataBinding, bool> IsActiveExpression()
        {
            // Only an explicit true passes; null and false both fail.
            return c => c.FilterActive == true;
        }

        private static Func<ListFilterObjectDataBinding, bool> IsNoActiveExpression()
        {
            // Matches only the unset state; both true and false fail.
            return c => c.FilterActive == null;
        }

        private static Expression<Func<T, bool>> FilterWith<T>(OmContainer container, OmConnection currentConnection,
            Expression<Func<T, bool>> predicateContent) where T : OmDataEntity
        {
            container.ObjectFilter.ListFilterObjectExecute((i) =>
            {
                // The content match is ORed with a tag match on any tag whose name contains the
                // search text, is not SysTagFavorite, and has an OrganisationUnitId that is null
                // or equals the current user's Id. i.SearchTags sits inside the expression, so
                // when it is false the tag branch is false and only content counts. Example:
                // accumulated p with search "abc" becomes p AND (content("abc") OR tag match).
                predicateContent = predicateContent.And(container.ContentSearchExpressionByField<T>(i.Search, i.ExtendedSearch)
                    .Or(d => i.SearchTags && d.DataTags.Any(dt => dt.Tag.Name.Contains(i.Search) && dt.Tag.Name != "SysTagFavorite"
                        && (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                // Limits the preceding action to string search filter objects.
                return d is ListFilterObjectByString;

            }, (i) =>
            {
                // The inverted branch requires the content search to fail. When SearchTags is set,
                // no tag may contain the search text while also being a non-favorite tag that is
                // shared or the current user's.
                predicateContent = predicateContent.And(
                    NegationExpressionHelper.Invert(
                        container.ContentSearchExpressionByField<T>(i.Search, i.ExtendedSearch)))
                    .And(d => !i.SearchTags || d.DataTags.All(dt => !dt.Tag.Name.Contains(i.Search) || dt.Tag.Name == "SysTagFavorite" ||
                        !(dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id)));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;

            });
            // If neither action ran, the predicate comes back as it was passed in.
            return predicateContent;
        }

        private static Expression<Func<T, bool>> FilterOrWith<T>(OmContainer container, OmConnection currentConnection,
            Expression<Func<T, bool>> predicateContent) where T : OmDataEntity
        {
            container.ObjectFilter.ListFilterObjectExecute((i) =>
            {
                // Same match as in the And variant, but joined by Or, so p with search "abc"
                // becomes p OR (content("abc") OR tag match).
                predicateContent = predicateContent.Or(container.ContentSearchExpressionByField<T>(i.Search, i.ExtendedSearch)
                    .Or(d => i.SearchTags && d.DataTags.Any(dt => dt.Tag.Name.Contains(i.Search) && dt.Tag.Name != "SysTagFavorite" 
                        && (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            }, (i) =>
            {
                // The inverted content condition and the tag condition are combined with And,
                // and the result is joined to the accumulated predicate by Or.
                predicateContent = predicateContent.Or(
                    NegationExpressionHelper.Invert(
                        container.ContentSearchExpressionByField<T>(i.Search, i.ExtendedSearch))
                    .And(d => !i.SearchTags || d.DataTags.All(dt => !dt.Tag.Name.Contains(i.Search) || dt.Tag.Name == "SysTagFavorite" 
                        || !(dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            });
            return predicateContent;
        }

        #endregion // Container //


        #region // Typed //
        #region // Tag //

        /// <summary>
        /// Typed overload: the content expression comes from data.ContentSearchExpression with only
        /// i.Search and no extended-search flag, and the data instance serves only to build that
        /// expression. filterObject is cast to ListFilterObject to reach ListFilterObjectExecute.
        /// </summary>
        private static Expression<Func<T, bool>> FilterWith<T>(ListFilterObjectContent filterObject, OmConnection currentConnection,
            Expression<Func<T, bool>> predicateContent, T data) where T : OmDataEntity
        {
            ((ListFilterObject)filterObject).ListFilterObjectExecute((i) =>
            {
                predicateContent = predicateContent.And(data.ContentSearchExpression<T>(i.Search)
                    .Or(d => i.SearchTags && d.DataTags.Any(dt => dt.Tag.Name.Contains(i.Search) && dt.Tag.Name != "SysTagFavorite"
                        && (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            }, (i) =>
            {
                // This is the De Morgan negation of the positive form: the content search is
                // inverted, and when SearchTags is set, every tag must fail the tag condition.
                // Chaining both onto the predicate with And equals adding their conjunction.
                predicateContent = predicateContent.And(
                    NegationExpressionHelper.Invert(data.ContentSearchExpression<T>(i.Search)))
                    .And(d => !i.SearchTags || d.DataTags.All(dt => !dt.Tag.Name.Contains(i.Search) || dt.Tag.Name == "SysTagFavorite"
                        || !(dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id)));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            });
            return predicateContent;
        }

        private static Expression<Func<T, bool>> FilterOrWith<T>(ListFilterObjectContent filterObject, OmConnection currentConnection,
            Expression<Func<T, bool>> predicateContent, T data) where T : OmDataEntity
        {
            ((ListFilterObject)filterObject).ListFilterObjectExecute((i) =>
            {
                // Or variant of the typed tag match; the content OR tag term is grouped before
                // being joined to the accumulated predicate.
                predicateContent = predicateContent.Or(data.ContentSearchExpression<T>(i.Search)
                    .Or(d => i.SearchTags && d.DataTags.Any(dt => dt.Tag.Name.Contains(i.Search) && dt.Tag.Name != "SysTagFavorite"
                        && (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            }, (i) =>
            {
                // The And sits inside the Or argument, so the inverted content and the tag
                // condition form one term. Chaining And after the Or would instead constrain the
                // whole accumulated predicate, including terms already ORed in.
                predicateContent = predicateContent.Or(
                    NegationExpressionHelper.Invert(data.ContentSearchExpression<T>(i.Search))
                    .And(d => !i.SearchTags || d.DataTags.All(dt => !dt.Tag.Name.Contains(i.Search) || dt.Tag.Name == "SysTagFavorite"
                        || !(dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));
            },
            (d) =>
            {
                return d is ListFilterObjectByString;
            });
            // Same return as the other builders: unchanged when no action ran.
            return predicateContent;
        }

        #endregion // Tag // 
        #endregion // Typed //
    }
}
