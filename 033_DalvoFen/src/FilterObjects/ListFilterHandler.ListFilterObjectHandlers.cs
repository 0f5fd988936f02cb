using LinqKit;

using ElnoTra.FilterObjects;

using PelreTec.Enumerations;
using PelreTec.Structure;


using System;

using System.Linq;
using System.Linq.Expressions;

namespace DalvoFen.FilterObjects
{
    /// <summary>
    /// Class ListFilterHandler.
    /// </summary>
    public static partial class ListFilterHandler
    {
        #region Methoden

        #region intern

        /// <summary>
        /// Handles the content list filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicateContent">The predicate content.</param>
        /// <param name="data">The data.</param>
        /// <param name="filter">The filter.</param>
        /// <param name="currentConnection">The current connection.</param>
        internal static void HandleContentListFilter<T>(ref Expression<Func<T, bool>> predicateContent, T data, ListFilterObjectContent filter, OmConnection currentConnection) where T : OmDataEntity
        {
            if (filter is ListFilterObjectByString by)
            {
                // Positive search is appended as an alternative: content match, or (when tag
                // search is on) a tag name containing the text. The favourite system tag is
                // excluded, and only tags with no unit or owned by the current user count.
                predicateContent = predicateContent.Or(data.ContentSearchExpression<T>(by.Search)
                    .Or(d => filter.SearchTags && d.DataTags.Any(dt => dt.Tag.Name.Contains(by.Search) && dt.Tag.Name != "SysTagFavorite" &&
        (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id))));

                return;
            }
            if (filter is ListFilterObjectByNot byNot)
            {
                // Inverted search: a record passes when its content does not match and the tag
                // condition below holds; that pair is appended as an alternative.
                predicateContent = predicateContent.Or(NegationExpressionHelper.Invert(data.ContentSearchExpression<T>(byNot.Search))
                    .And(d => !filter.SearchTags || d.DataTags.All(dt =>
            !(dt.Tag.Name.Contains(byNot.Search) && dt.Tag.Name != "SysTagFavorite" &&
        (dt.OrganisationUnitId == null || dt.OrganisationUnitId == currentConnection.User.Id)))));
                return;
            }
            else
            {
                // Any other filter type leaves the predicate unchanged.
                return;
            }
        }

        /// <summary>
        /// Handles the favourite list filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicateTag">The predicate tag.</param>
        /// <param name="sysTagFavorite">The system tag favorite.</param>
        /// <param name="currentConnection">The current connection.</param>
        /// <param name="listFilterObjectFavourite">The list filter object favourite.</param>
        /// <exception cref="System.Exception">Favourite-Filterobjeckt kann nicht mit den Parametern leer und nichtLeer ausgeführt werden.</exception>
        internal static void HandleFavouriteListFilter<T>(ref Expression<Func<T, bool>> predicateTag, OmTag sysTagFavorite, OmConnection currentConnection, ListFilterObjectFavourite listFilterObjectFavourite) where T : OmDataEntity
        {
            // Only and Not narrow the predicate with "and"; Einbeziehen and EinbeziehenNicht
            // append with "or". A favourite counts only when the favourite tag is owned by the
            // current user.
            if (listFilterObjectFavourite.Search == ListFilterObjectFavourite.Only)
            {
                predicateTag = predicateTag.And(data => data.DataTags.Any(tag =>
                tag.TagId == sysTagFavorite.Id && tag.OrganisationUnitId == currentConnection.User.Id));
                return;
            }
            if (listFilterObjectFavourite.Search == ListFilterObjectFavourite.Not)
            {
                // All over an empty tag list is true, so records without tags pass.
                predicateTag = predicateTag.And(data => data.DataTags.All(tag =>
               !(tag.TagId == sysTagFavorite.Id && tag.OrganisationUnitId == currentConnection.User.Id)));

                return;
            }
            if (listFilterObjectFavourite.Search == ListFilterObjectFavourite.Einbeziehen)
            {
                predicateTag = predicateTag.Or(data => data.DataTags.Any(tag
                    => tag.TagId == sysTagFavorite.Id && tag.OrganisationUnitId == currentConnection.User.Id
                ));
                return;
            }
            if (listFilterObjectFavourite.Search == ListFilterObjectFavourite.EinbeziehenNicht)
            {
                predicateTag = predicateTag.Or(data => data.DataTags.All(tag
                    => !((tag.TagId == sysTagFavorite.Id && tag.OrganisationUnitId == currentConnection.User.Id))
                ));
                return;
            }
            // Reached for any search value other than the four handled above.
            throw new Exception("Favourite-Filterobjeckt kann nicht mit den Parametern leer und nichtLeer ausgeführt werden.");
        }

        /// <summary>
        /// Handles the form list filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicateForm">The predicate form.</param>
        /// <param name="baseContainerId">The base container identifier.</param>
        /// <param name="include">If set, the condition is combined with "or", otherwise with "and".</param>
        /// <param name="negate">If set, the base container must differ from the identifier.</param>
        internal static void HandleFormListFilter<T>(ref Expression<Func<T, bool>> predicateForm, Guid baseContainerId, bool include, bool negate) where T : OmDataEntity
        {
            // include picks "or" over "and"; negate picks inequality over equality. The cast
            // assumes every entity is an OmContainer with a BaseContainerId.
            if (!include && !negate)
            {
                predicateForm = predicateForm.And(c => (c as OmContainer).BaseContainerId.Value == baseContainerId);

                return;
            }
            if (!include)
            {
                predicateForm = predicateForm.And(c => (c as OmContainer).BaseContainerId.Value != baseContainerId);

                return;
            }
            if (!negate)
            {
                predicateForm = predicateForm.Or(c => (c as OmContainer).BaseContainerId.Value == baseContainerId);

                return;
            }
            predicateForm = predicateForm.Or(c => (c as OmContainer).BaseContainerId.Value != baseContainerId);
        }

        /// <summary>
        /// Handles the group filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="listFilterObjectGroup">The list filter object group.</param>
        internal static void HandleGroupFilter<T>(ref Expression<Func<T, bool>> predicate, ListFilterGroup listFilterObjectGroup) where T : OmDataEntity
        {
            // Collects the right ids of all active right filters across the group; a null
            // FilterActive counts as active. Materialised with ToList so the predicate captures a
            // fixed list of ids.
            var ll = listFilterObjectGroup.Filters
                .Where(f => f is ListFilterGroupRight)
                .Select(item => item as ListFilterGroupRight)
                .Where(g => g.RightFilters.Any(r => r.FilterActive != false))
                .SelectMany(f => f.RightFilters.Where(r => r.FilterActive != false).Select(g => g.Right.Id))
                .ToList();

            // Always combined with "and": a record needs at least one right in the list. With no
            // active right filters the list is empty and no record passes.
            predicate = predicate.And(e => e.Rights.Any(v => ll.Contains(v.RightId)));
        }

        /// <summary>
        /// Handles the new form list filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="idform">The idform.</param>
        internal static void HandleNewFormListFilter<T>(ref Guid idform, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            // Copies the ref parameter into a local, because a lambda cannot capture a ref
            // parameter.
            var formId = idform;
            predicate = predicate.And(c => ((OmContainer)c).Form.Id == formId);
        }

        /// <summary>
        /// Handles the permission list filter.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="predicate">The predicate.</param>
        /// <param name="listFilterObjectGroup">The list filter object group.</param>
        internal static void HandlePermissionListFilter<T>(ref Expression<Func<T, bool>> predicate, ListFilterGroup listFilterObjectGroup) where T : OmDataEntity
        {
            // Each active organisation-unit filter contributes its unit id; a filter whose
            // FilterActive is null counts as active. The query is not materialised, so it is
            // evaluated whenever the predicate is.
            var ou = listFilterObjectGroup.Filters
                .Where(f => f is ListFilterGroupOrganisationUnit)
                .Select(item => item as ListFilterGroupOrganisationUnit)
                .Where(g => g?.OrganisationUnitFilter != null && g.OrganisationUnitFilter.FilterActive != false)
                .Select(ab => ab.OrganisationUnitFilter.OrganisationUnit.Id);

            // Restricts to records created by one of the selected units. With no active unit
            // filters the list is empty and no record passes.
            predicate = predicate.And(e => ou.Contains(e.UserCreated.Id));
        }

        #endregion intern

        #endregion Methoden
    }
}
