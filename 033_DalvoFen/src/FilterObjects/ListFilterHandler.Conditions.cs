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
        /// <summary>
        /// Adds (And) the content search of the filter entry for objects of data's kind.
        /// </summary>
        private static void CreateAndCondition<T>(ListFilterObjectContent filterObject, OmDataEntity data, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.And(ContentCondition<T>(filterObject, data));
        }

        private static void CreateOrCondition<T>(ListFilterObjectContent filterObject, OmDataEntity data, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.Or(ContentCondition<T>(filterObject, data));
        }

        /// <summary>
        /// Adds (And) "is a favourite of the current user".
        /// </summary>
        private static void CreateAndCondition<T>(OmTag sysTagFavorite, OmConnection currentConnection, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.And(FavouriteCondition<T>(sysTagFavorite, currentConnection));
        }

        private static void CreateOrCondition<T>(OmTag sysTagFavorite, OmConnection currentConnection, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.Or(FavouriteCondition<T>(sysTagFavorite, currentConnection));
        }

        /// <summary>
        /// Adds (And) "is a container made from the form formId".
        /// </summary>
        private static void CreateAndCondition<T>(Guid formId, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.And(c => (c as OmContainer).BaseContainerId == formId);
        }

        private static void CreateOrCondition<T>(Guid formId, ref Expression<Func<T, bool>> predicate) where T : OmDataEntity
        {
            predicate = predicate.Or(c => (c as OmContainer).BaseContainerId == formId);
        }

        /// <summary>
        /// Keeps the objects bound below the objects of the active parent-binding entries.
        /// </summary>
        public static void FillBindingExpression<T>(ListFilter filter, ref Expression<Func<T, bool>> expression) where T : OmDataEntity
        {
            if (filter?.FilterGroups == null)
            {
                return;
            }

            foreach (ListFilterGroupDataBinding bindingGroup in filter.FilterGroups.OfType<ListFilterGroupDataBinding>().Where(g => g.BindingFilters.Any(b => b.FilterActive != false)))
            {
                var parents = bindingGroup.BindingFilters
                    .Where(b => b.FilterActive == true && b.ObjectId != null && b.BindingsType == ListFilterObjectBindingType.ParentBinding)
                    .Select(b => b.ObjectId.Value).ToList();
                if (parents.Any())
                {
                    expression = expression.And(d => d.ParentDataBindings.Any(b => parents.Contains(b.ParentDataId) && !b.DeletedInOfflineMode));
                }
            }
        }

        private static Expression<Func<T, bool>> ContentCondition<T>(ListFilterObjectContent filterObject, OmDataEntity data) where T : OmDataEntity
        {
            return data.ContentSearchExpression<T>(filterObject.Search ?? string.Empty);
        }

        private static Expression<Func<T, bool>> FavouriteCondition<T>(OmTag sysTagFavorite, OmConnection currentConnection) where T : OmDataEntity
        {
            Guid tagId = sysTagFavorite?.Id ?? Guid.Empty;
            Guid userId = currentConnection.User.Id;
            return d => d.DataTags.Any(dt => dt.TagId == tagId && dt.OrganisationUnitId == userId && !dt.DeletedInOfflineMode);
        }
    }
}
