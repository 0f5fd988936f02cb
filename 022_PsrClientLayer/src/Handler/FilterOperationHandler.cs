/*
 * Holds one list filter and its entity type, counts or loads the matching items, and applies data
 * rights to them. SetFilter must come before any other call, since every count and load starts
 * from the stored filter. Each variant deep-clones that filter before adding right, seal or
 * password-masking conditions, so the stored one keeps its original conditions. Loading first
 * counts the matches, then fetches them page by page through the handler for the entity type.
 * PerformDataRightOperation joins these steps: count restricted items, ask the caller how to
 * proceed, load both item sets, then save rights per item with progress reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlleRo;
using PsrClientLayer.Extensions;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using AlleLio.Language;
using PsrClientLayer.Handler.Events;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    internal class FilterOperationHandler : HandlerBase, IDisposable
    {
        /// <summary>
        /// Set only by SetFilter; a null value makes GetItemsFromFilter throw, while the count
        /// methods use it without a check.
        /// </summary>
        private ListFilter _filter;
        private JalrotorEntityObjectType _filterType;

        private const int UNPAGED_PAGE_COUNT = 0;
        private const int UNPAGED_PAGE_SIZE = 0;
        /// <summary>
        /// Number of items requested per server call when loading; SetPageSize replaces it without
        /// any range check.
        /// </summary>
        private int _pageSize = 100;

        #region Constructor

        public FilterOperationHandler(SessionId sessionId)
            : base(sessionId, HandlerManager.GetConnection(sessionId))
        {
        }

        #endregion

        #region public

        /// <summary>
        /// The caller's filter object is kept and changed in place: First, Page and PageSize are
        /// set to zero, and the load methods later set their own page values on copies.
        /// </summary>
        public void SetFilter(ListFilter filter, JalrotorEntityObjectType filterType)
        {
            _filter = filter;
            _filterType = filterType;
            _filter.First = UNPAGED_PAGE_COUNT;
            _filter.Page = UNPAGED_PAGE_COUNT;
            _filter.PageSize = UNPAGED_PAGE_SIZE;
        }

        public void SetPageSize(int pageSize)
        {
            _pageSize = pageSize;
        }

        public IEnumerable<JalrotorData> GetItemsFromFilter()
        {
            if (_filter == null)
            {
                throw new ArgumentException("GetItemsFromFilter: - Filter cannot be null");
            }
            return GetItemsFromFilter(_filter);
        }

        public int CountItems()
        {
            return CountItems(_filter, _filterType);
        }

        #endregion

        #region Rechte

        /// <summary>
        /// Counts matches after the right condition is added with withRightRight true, on a clone
        /// so the stored filter is unchanged.
        /// </summary>
        public int CountItemsWithRightRight()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, true);
            return CountItems(filter, _filterType);
        }
        
        public int CountItemsWithoutRightRight()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, false);
            return CountItems(filter, _filterType);
        }

        /// <summary>
        /// Adds both the right condition and the sealed condition, so only items matching both are
        /// counted; PerformDataRightOperation uses this count to decide whether to ask the caller.
        /// </summary>
        public int CountItemsWithRightRightAndSeal()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, true);
            ModifyFilterWithSeal(filter);
            return CountItems(filter, _filterType);
        }

        public int CountItemsWithRightRightAndPasswordMasking()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, true);
            ModifyFilterWithPasswordMasking(filter);
            return CountItems(filter, _filterType);
        }

        /// <summary>
        /// Throws ArgumentException when arguments or its ContinueFunc is null; handle is used
        /// without a check.
        /// </summary>
        public void PerformDataRightOperation(DataRightOperationArgs arguments,  IProgressHandle handle)
        {
            if (arguments?.ContinueFunc == null)
            {
                throw new ArgumentException("PerformDataRightOperation - Parameter nicht richtig konfiguriert");
            }

            var countItemsWithRightRightAndSeal = CountItemsWithRightRightAndSeal();
            var countItemsWithRightRightAndPasswordMasking = CountItemsWithRightRightAndPasswordMasking();
            // Override is the default, so when no sealed or password-masked items are counted, all
            // filtered items are loaded without asking the caller.
            var proceedResult = DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultOverrideItems;
            // Example: 0 sealed and 2 masked items still calls ContinueFunc, with the two counts
            // passed in the question parameter.
            if (countItemsWithRightRightAndSeal > 0 || countItemsWithRightRightAndPasswordMasking > 0)
            {
                proceedResult = arguments.ContinueFunc(new DataRightOperationArgs.DataRightOperationProceedQuestionParameter
                {
                    NumberOfDataWithPasswordMasking = countItemsWithRightRightAndPasswordMasking,
                    NumberOfDataWithSeal = countItemsWithRightRightAndSeal
                });

                if (proceedResult == DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultAbort)
                {
                    return;
                }
            }

            IEnumerable<JalrotorData> filteredItems;
            IEnumerable<JalrotorData> rightFilteredItems;

            switch (proceedResult)
            {
                case DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultAbort:
                    return;
                // Ignore loads both sets with the seal and masking flags set to false, leaving out
                // the items the caller was asked about.
                case DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultIgnoreItems:
                    filteredItems = GetItemsFromFilterWithoutSealOrPasswordMasking();
                    rightFilteredItems = GetItemsFromFilterWithRightRightWithoutSealOrPasswordMasking();
                    break;
                case DataRightOperationArgs.DataRightOperationProceedResult.ProceedResultOverrideItems:
                    filteredItems = GetItemsFromFilter(_filter);
                    rightFilteredItems = GetItemsFromFilterWithRightRight();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("PerformDataRightOperation - DataRightOperationProceedResult not handled");
            }

            // Each item is marked by looking up its Id in the right-filtered set. ToArray builds
            // the full list once before the progress loop starts. Example: 5 filtered items with 3
            // also in the right-filtered set give 2 entries with HasRightRight false.
            var itemCount = filteredItems.Select(i => new FilterOperationItem
            {
                ItemData = i,
                HasRightRight = rightFilteredItems.Any(f => f.Id == i.Id)
            }).ToArray();


            handle.Foreach(itemCount,
                (item, innerHandle) =>
                {
                    // Items the user holds no right on throw a right exception inside the per-item
                    // callback instead of being skipped before the loop.
                    if (!item.HasRightRight)
                    {
                        throw new JalrotorExceptionLib.JalrotorExceptionRight(ExceptionResource.RightInsufficientRight, JalrotorExceptionLib.JalrotorExceptionCode.RightErrorModifyInsufficient);
                    }

                    // A new right handler is built for each item with the requested inherit and
                    // overwrite flags. The bindings are applied, then saved with the inner
                    // progress handle.
                    var rightHandler = new GenericRightHandler(SessionId, item.ItemData, arguments.Inherit, arguments.Overwrite);
                    rightHandler.MultiChangesFromDataRightBindings(arguments.DataRights, true);
                    rightHandler.SaveRights(innerHandle);
                },
                    new ProgressLoopBehaviour<FilterOperationItem>
                    {
                        DataProgressInfoSelector = x => String.Format(DataRightViewResource.SaveRightsForItem, x.ItemData.DataName()),
                        DataNameSelector = x => x.ItemData.DataName(),
                        DataIdSelector = x => x.ItemData.Id
                    });
        }

        #endregion
     
        #region private Functions

        /// <summary>
        /// Passes the current session user and the read right to the helper; its last argument is
        /// the inverse of withRightRight.
        /// </summary>
        private void ModifyFilterRightRight(ListFilter filter, bool withRightRight)
        {
            ListFilterHelper.ModifyFilterWithRight(filter, HandlerManager.GetSession(SessionId).CurrentUserId, Rights.RightRead, !withRightRight);
        }

        private void ModifyFilterWithSeal(ListFilter filter, bool withSeal = true)
        {
            ListFilterHelper.ModifyFilterWithSeal(filter, ListFilterObjectSealType.ListFilterObjectSealTypeSealed, !withSeal);

        }

        private void ModifyFilterWithPasswordMasking(ListFilter filter, bool hasPasswordMasking = true)
        {
            ListFilterHelper.ModifyFilterWithPasswordMasking(filter, hasPasswordMasking);
        }

        /// <summary>
        /// Password, form and document types are counted as containers through the container
        /// handler; every other type goes to the data handler. For container types the filter is
        /// cast with as, so a filter that is not a ContainerListFilter reaches the count call as
        /// null.
        /// </summary>
        private int CountItems(ListFilter filter, JalrotorEntityObjectType filterType)
        {
            if (filterType == JalrotorEntityObjectType.EntityObjectTypePassword
                || filterType == JalrotorEntityObjectType.EntityObjectTypeFormular
                || filterType == JalrotorEntityObjectType.EntityObjectTypeDocument)
            {
                var containerHandler = HandlerManager.GetSession(SessionId).ContainerHandler;
                var containerType = ObjectTypeToContainerType(filterType);
                var usedFilter = filter as ContainerListFilter;
                return containerHandler.GetContainerCount(containerType, usedFilter);
            }

            var dataHandler = HandlerManager.GetSession(SessionId).DataHandler;
            return dataHandler.GetRecordsCount(filterType, filter);
        }

        #endregion

        #region Right without SealAndPasswordMasking Filter

        private IEnumerable<JalrotorData> GetItemsFromFilterWithRightRightWithoutSealOrPasswordMasking()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, true);
            ModifyFilterWithSeal(filter, false);
            ModifyFilterWithPasswordMasking(filter, false);
            return GetItemsFromFilter(filter);
        }


        private IEnumerable<JalrotorData> GetItemsFromFilterWithoutSealOrPasswordMasking()
        {
            var filter = _filter.DeepClone();
            ModifyFilterWithSeal(filter, false);
            ModifyFilterWithPasswordMasking(filter, false);
            return GetItemsFromFilter(filter);
        }

        private IEnumerable<JalrotorData> GetItemsFromFilterWithRightRight()
        {
            var filter = _filter.DeepClone();
            ModifyFilterRightRight(filter, true);
            return GetItemsFromFilter(filter);
        }

        #endregion 

        #region Count

        /// <summary>
        /// The only loading path; every item list in this class goes through the paged loader.
        /// </summary>
        private IEnumerable<JalrotorData> GetItemsFromFilter(ListFilter usedFilter)
        {
            return GetItemsFromFilterPaged(usedFilter);
        }

        /// <summary>
        /// Hands the total count, the current page size and a per-page server call to
        /// TaskHelper.BuildListPaged, which builds the combined list.
        /// </summary>
        private List<T> LoadListPaged<T>(int count, Func<int, int, IEnumerable<T>> serverCall)
        {
            return TaskHelper.BuildListPaged(count, _pageSize, serverCall);
        }

        /// <summary>
        /// The total count is taken with the same filter before the switch, so the page loader
        /// knows how many items to request. Each case copies the filter, orders it by Id and sets
        /// Page and PageSize on that copy for each server call. Sorting by Id keeps the order the
        /// same from one page request to the next. The typed lists are returned as JalrotorData
        /// sequences. Entity types without a case throw NotSupportedException.
        /// </summary>
        private IEnumerable<JalrotorData> GetItemsFromFilterPaged(ListFilter usedFilter)
        {
            var sessionHandler = HandlerManager.GetSession(SessionId);
            var count = CountItems(usedFilter, _filterType);
            switch (_filterType)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    // Container entity types need a ContainerListFilter for the container list
                    // call; any other filter type stops here with an exception.
                    var filter = usedFilter.CopyListFilter() as ContainerListFilter;
                    if (filter == null)
                    {
                        throw new Exception("FilterOperationHandler - GetItemsFromFilterPaged : Filter is no ContainerListFilter");
                    }
                    filter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorContainer>(count, (currentPage, pageSize) =>
                    {
                        filter.PageSize = pageSize;
                        filter.Page = currentPage;
                        return sessionHandler.ContainerHandler.GetContainerList(ObjectTypeToContainerType(_filterType), filter);
                    });
                case JalrotorEntityObjectType.EntityObjectTypeRole:
                    var roleFilter = usedFilter.CopyListFilter();
                    roleFilter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorRole>(count, (currentPage, pageSize) =>
                    {
                        roleFilter.PageSize = pageSize;
                        roleFilter.Page = currentPage;
                        return sessionHandler.RoleHandler.GetRoleList(roleFilter);
                    });
                case JalrotorEntityObjectType.EntityObjectTypeUser:
                    var organisationUnitUserFilter = usedFilter.CopyListFilter();
                    organisationUnitUserFilter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorOrganisationUnitUser>(count, (currentPage, pageSize) =>
                    {
                        organisationUnitUserFilter.PageSize = pageSize;
                        organisationUnitUserFilter.Page = currentPage;
                        return sessionHandler.OrganisationUnitHandler.GetOrganisationUnitUserList(organisationUnitUserFilter);
                    });
                case JalrotorEntityObjectType.EntityObjectTypeGroup:
                    var organisationUnitGroupFilter = usedFilter.CopyListFilter();
                    organisationUnitGroupFilter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorOrganisationUnitGroup>(count, (currentPage, pageSize) =>
                    {
                        organisationUnitGroupFilter.PageSize = pageSize;
                        organisationUnitGroupFilter.Page = currentPage;
                        return sessionHandler.OrganisationUnitHandler.GetOrganisationUnitGroupList(organisationUnitGroupFilter);
                    });
                case JalrotorEntityObjectType.EntityObjectPasswordReset:
                    var passwordResetFilter = usedFilter.CopyListFilter();
                    passwordResetFilter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorPasswordReset>(count, (currentPage, pageSize) =>
                    {
                        passwordResetFilter.PageSize = pageSize;
                        passwordResetFilter.Page = currentPage;
                        return sessionHandler.PasswordResetHandler.GetPasswortResetList(passwordResetFilter);
                    });
                case JalrotorEntityObjectType.EntityObjectTypeApplication:
                    var applicationFilter = usedFilter.CopyListFilter();
                    applicationFilter.PageOrder = "Id";
                    return this.LoadListPaged<JalrotorApplication>(count, (currentPage, pageSize) =>
                    {
                        applicationFilter.PageSize = pageSize;
                        applicationFilter.Page = currentPage;
                        return sessionHandler.ApplicationHandler.GetApplicationList(applicationFilter);
                    });

                default:
                    throw new NotSupportedException("FilterOperationHanlder.GetItemsFromFilterPaged - Type: "
                                                    + _filterType + " not supported");
            }
        }
        
        #endregion
        
        #region Helpers

        /// <summary>
        /// Maps the three container entity types to their container types and throws
        /// NotSupportedException for any other entity type.
        /// </summary>
        private JalrotorContainerType ObjectTypeToContainerType(JalrotorEntityObjectType objectType)
        {
            switch (objectType)
            {
                case JalrotorEntityObjectType.EntityObjectTypePassword:
                    return JalrotorContainerType.ContainerPassword;
                case JalrotorEntityObjectType.EntityObjectTypeFormular:
                    return JalrotorContainerType.ContainerFormular;
                case JalrotorEntityObjectType.EntityObjectTypeDocument:
                    return JalrotorContainerType.ContainerDocument;

                default:
                    throw new NotSupportedException("ObjectTypeToContainerType - ObjectType is not a ContainerType");
            }
        }
        #endregion

        public void Dispose()
        {
        }
    }
}
