/*
 * Loads every item to export for a list filter, choosing a strategy by T. Types derived from
 * JalrotorData are fetched through FilterOperationHandler once per entity type and concatenated.
 * Other types first get a count from the subclass, then are either loaded in one call
 * (OrganisationUnitNode) or paged through GetList in pages of FilterPageSize. SetPrintFilter
 * builds a filter that also requires the export right for the current user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using QuaveVia.PsrService;

namespace PsrClientLayer.Base
{
    public abstract class ExportModelBase<T, TFilter> : PsrModelBase where TFilter : ListFilter
    {
        /// <summary>
        /// Page size handed to TaskHelper.BuildListPaged for the paged GetList calls.
        /// </summary>
        protected const int FilterPageSize = 100;

        protected abstract int GetCount(TFilter listFilter);

        /// <summary>
        /// The default returns null, so count-based loading yields null unless a subclass overrides
        /// this.
        /// </summary>
        protected virtual IList<T> GetList(TFilter listFilter)
        {
            return null;
        }

        protected abstract JalrotorEntityObjectType[] EntityObjectTypes { get; }

        /// <summary>
        /// Works on a copy, so the caller's filter stays untouched. Existing filter groups are
        /// kept, and a right group for RightExport and the current user's id is added next to them.
        /// SaveFilter is switched off on the copy.
        /// </summary>
        protected TFilter SetPrintFilter(TFilter listFilter)
        {
            TFilter rightsFilter = listFilter.CopyListFilter();
            if (rightsFilter.FilterGroups == null)
            {
                rightsFilter.FilterGroups = new List<ListFilterGroup>();
            }
            rightsFilter.FilterGroups.Add(new ListFilterGroupRight
            {
                RightFilters = new List<ListFilterObjectRight>
                {
                    new ListFilterObjectRight {LegitimateId = CurrentSession.User.Id, FilterActive = true, Right = Rights.RightExport}
                }
            });
            rightsFilter.SaveFilter = false;
            return rightsFilter;
        }

        protected IList<T> GetListPaged(TFilter listFilter)
        {
            var fhandler = new FilterOperationHandler(SessionId);

            // JalrotorData types are fetched once per entity type and concatenated, with no count
            // and no paging. OfType drops items that are not of type T.
            if (typeof(JalrotorData).IsAssignableFrom(typeof(T)))
            {
                // No entity types means nothing to query, so the result is an empty list.
                if (EntityObjectTypes == null)
                {
                    return new List<T>();
                }
                var data = new List<T>();
                foreach (var type in EntityObjectTypes)
                {
                    // The same handler is reused, and the filter is set again for each type before
                    // fetching.
                    fhandler.SetFilter(listFilter, type);
                    var items = fhandler.GetItemsFromFilter()?.OfType<T>();
                    if (items != null)
                    {
                        data.AddRange(items);
                    }
                }
                return data;
            }

            int count = GetCount(listFilter);
            // A count of zero returns at once, without calling GetList.
            if (count == 0)
            {
                return new List<T>();
            }

            // Organisation unit nodes come from a single GetList call with the original filter,
            // without paging.
            if (typeof(T) == typeof(OrganisationUnitNode))
            {
                return GetList(listFilter);
            }

            // A single copy is made; every page callback overwrites its paging fields, so the
            // caller's filter never changes.
            TFilter filter = listFilter.CopyListFilter();
            return LoadListPaged(count, (currentPage, pageSize) =>
            {
                filter.SaveFilter = false;
                filter.PageSize = pageSize;
                filter.Page = currentPage;
                return GetList(filter);
            });
        }

        private static IList<T> LoadListPaged(int count, Func<int, int, IEnumerable<T>> serverCall)
        {
            return TaskHelper.BuildListPaged<T>(count, FilterPageSize, serverCall);
        }
    }
}
