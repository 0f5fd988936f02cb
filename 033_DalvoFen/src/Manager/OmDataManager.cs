using PelreTec.Structure;
using ElnoTra;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Transactions;
using ElnoTra.FilterObjects;
using LinqKit;
using JalrotorExceptionLib;
using WelroDex;
using PelreTec;
using DalvoFen.FilterObjects;

namespace DalvoFen.Manager
{
    internal class OmDataManager : OmManagerBase
    {
        #region Constructor

        public OmDataManager(OmConnection connection)
            : base(connection)
        {
        }

        #endregion

        #region private methods

        /// <summary>
        /// Applies a list filter to the given predicate expression without verifying access rights on the group organisation unit.
        /// </summary>
        /// <typeparam name="T">The data object.</typeparam>
        /// <param name="filter">List filter.</param>
        /// <param name="predicate">Predicate expression.</param>
        /// <param name="roles">Current users roles.</param>
        /// <returns>Predicate expression to filter data objects.</returns>
        private Expression<Func<T, bool>> ApplyListExpressionWithoutRights<T>(ListFilter filter, Expression<Func<T, bool>> predicate, List<Guid> roles)
            where T: OmDataEntity
        {
            // Without a filter only the incoming predicate is returned, which here is the
            // access-right condition.
            if (filter == null)
                return predicate.Expand();

            /*** start: time filter ***/

            if (filter.TimeStampFrom != null)
            {
                predicate = predicate.And(d => (d.TimeStamp >= filter.TimeStampFrom));
            }

            if (filter.TimeStampTo != null)
            {
                predicate = predicate.And(d => (d.TimeStamp <= filter.TimeStampTo));
            }

            if (filter.ValidTimeStampFrom != null)
            {
                predicate = predicate.And(d => (d.ValidTimeStamp >= filter.ValidTimeStampFrom));
            }

            if (filter.ValidTimeStampTo != null)
            {
                predicate = predicate.And(d => (d.ValidTimeStamp <= filter.ValidTimeStampTo));
            }

            /*** end: time filter ***/

            FilterObjects.ListFilterHandler.FillGroupRightExpression(filter, CurrentConnection, ref predicate);

            FilterObjects.ListFilterHandler.FillBindingExpression(filter, ref predicate);

            FilterObjects.ListFilterHandler.FillGroupOrganisationUnitExpression(filter, roles, CurrentConnection, ref predicate);

            // add special filter for special derived objects (OmContainer or OmDocument)
            FillSpecificListExpression(filter, ref predicate);

            FilterObjects.ListFilterHandler.FillGroupContentExpression(filter, CurrentConnection, ref predicate);

            FilterObjects.ListFilterHandler.FillGroupTagExpression(filter, CurrentConnection, ref predicate);

            FilterObjects.ListFilterHandler.FillGroupFavouriteExpression(filter, CurrentConnection, ref predicate);

            FilterObjects.ListFilterHandler.FillApplicationTypeExpression(filter, ref predicate);

            // A DataId is combined with And, so the time, group and type conditions above still
            // apply and can exclude the requested record.
            if (filter.DataId != null) // get specific data by id ignoring other filter
            {
                predicate = predicate.And(d => d.Id == filter.DataId);
            }

            return predicate;
        }

        private void FillSpecificListExpression<T>(ListFilter filter, ref Expression<Func<T, bool>> expression)
            where T : OmDataEntity
        {
            ContainerListFilter containerFilter = filter as ContainerListFilter;
            if (containerFilter != null)
            {
                // The cast to OmContainer inside the expression assumes the queried type is
                // OmContainer or derives from it; the filter type alone decides whether this
                // condition is added.
                expression = expression.And(c => (c as OmContainer).ContainerType == containerFilter.ContainerType);

                FilterObjects.ListFilterHandler.FillGroupFormExpression(filter, ref expression);
            }
            DocumentListFilter documentFilter = filter as DocumentListFilter;
            if (documentFilter != null)
            {
                List<string> ext = FilterObjects.ListFilterHandler.GetFilterDocumentExtension(filter);
                if (ext != null && ext.Any())
                {
                    // The extension alternatives start from false and are joined with Or, so a
                    // record passes if its path ends with any listed extension. For ".pdf" and
                    // ".doc" the result is false || path ends with ".pdf" || path ends with
                    // ".doc".
                    Expression<Func<T, bool>> predicate = LinqKit.PredicateBuilder.New<T>(false);
                    predicate = ext.Aggregate(predicate,
                        (current, extension) =>
                            current.Or(c => (c as OmContainer).DocumentPath.ToLower().EndsWith(extension)));
                    // The inner Or predicate is expanded before it is combined, so the nested
                    // LinqKit expression can be translated by Entity Framework.
                    expression = expression.And(predicate.Expand());
                }

                // Any other value of ShowOnlyLinkedDocuments adds no condition, so both plain and
                // linked documents are returned.
                switch (documentFilter.ShowOnlyLinkedDocuments)
                {
                    case DocumentListFilter.DocumentTypes.OnlyStoredDocuments:
                        // A plain document has a path but no DocumentDataId; a linked document has
                        // both.
                        expression = expression.And(c => (c as OmContainer).DocumentDataId == null && !string.IsNullOrEmpty((c as OmContainer).DocumentPath));
                        break;
                    case DocumentListFilter.DocumentTypes.OnlyLinkedDocuments:
                        expression = expression.And(c => (c as OmContainer).DocumentDataId != null && !string.IsNullOrEmpty((c as OmContainer).DocumentPath));
                        break;
                }
            }
        }

        /// <summary>
        /// Set the data object to added and the organisation unit to the current user organisation unit
        /// </summary>
        /// <param name="data">the data object</param>
        /// <param name="changedOrganisationUnit">the organisation unit which will be set in data.ChangedOrganisationUnitId. Default is: CurrentConnection.User</param>
        internal void SetDataModeAdded(OmDataEntity data, OmOrganisationUnit changedOrganisationUnit)
        {
            if (data == null)
                return;

            data.ChangedOrganisationUnitId = changedOrganisationUnit?.Id;
            // Local time is used here, as in the other writes and in the validity checks of the
            // rights filter.
            data.TimeStamp = DateTime.Now;
            data.EntityState = OmEntityWithStringId.EntityStates.Added;
        }

        #endregion

        #region public methods

        /// <summary>
        /// add the given data to the databasemapping
        /// </summary>
        /// <typeparam name="T">object of type OmData</typeparam>
        /// <param name="objectToFill">the data</param>
        /// <param name="creatorOrganisationUnitId">the unit creating this data</param>
        public void AddData<T>(T objectToFill, Guid? creatorOrganisationUnitId)
            where T : OmDataEntity
        {
            objectToFill.ChangedOrganisationUnitId = creatorOrganisationUnitId;
            objectToFill.TimeStamp = DateTime.Now;
            objectToFill.EntityState = OmEntityWithStringId.EntityStates.Added;
        }

        /// <summary>
        /// create a predicate for relevant data depending on the filter and verify access rights
        /// </summary>
        /// <typeparam name="T">OmContainer or OmDocument</typeparam>
        /// <param name="filter">the filter to use</param>
        /// <returns>the predicate</returns>
        public Expression<Func<T, bool>> GetListExpression<T>(ListFilter filter)
            where T : OmDataEntity
        {
            if (CurrentConnection.User == null)
                throw new JalrotorExceptionNull("GetListExpression: No Current OrganisationUnit.");

            // The seed is true so that each later And narrows the result; seeding with false would
            // make every And yield no rows.
            Expression<Func<T, bool>> predicate = LinqKit.PredicateBuilder.New<T>(true);

            using (OmRoleManager rm = new OmRoleManager(CurrentConnection))
            {
                List<Guid> roles = rm.GetCurrendUserRoles().Select(r => r.Id).ToList();

                // A right counts only if it includes View and is current now: a null ValidFrom or
                // ValidTo leaves that side open. It must be granted to everyone (Guid.Empty), to
                // the current user, or to one of the user's roles.
                predicate = predicate.And(d => d.DataRights.Any(r => ((r.Rights & OmRights.RightRead) == OmRights.RightRead)
                                        && (r.ValidFrom == null || r.ValidFrom <= DateTime.Now) && (r.ValidTo == null || r.ValidTo >= DateTime.Now)
                                        && (r.LegitimateId == Guid.Empty || r.LegitimateId == CurrentConnection.User.Id || roles.Contains(r.LegitimateId))));

                predicate = this.ApplyListExpressionWithoutRights(filter, predicate, roles);

                return predicate;
            }
        }

        /// <summary>
        /// delete the given data and its tags.
        /// verify rights.
        /// </summary>
        /// <typeparam name="T">Data object</typeparam>
        /// <param name="data">the data to delete</param>
        public bool DeleteData<T>(T data)
            where T : OmDataEntity
        {
            if (data == null)
            {
                throw new JalrotorExceptionNull("UpdateData: No data");
            }

            if (CurrentConnection.User == null)
            {
                throw new JalrotorExceptionRight("UpdateData: No CurrentConnection.User", JalrotorExceptionCode.Right_Invalid);
            }

            using (var rm = new OmRightManager(CurrentConnection))
            {
                // Rights are verified before the transaction opens, so a missing Delete right is
                // thrown as-is and is not wrapped as a transaction error.
                rm.VerifyObjectRight(data.Id, OmRights.RightDelete);
            }

            try
            {
                using (TransactionScope transactionScope = new TransactionScope())
                using (OfflineModeDbContext context = OfflineModeDbContext.GetNewContext(CurrentConnection.OdbcConnectionString))
                {
                    // Tags are detached before Remove so the record is removed without its tag
                    // collection; the stored tags are removed one by one below.
                    data.DataTags = null;

                    IGenericDataRepository<T> dataRepository = OmDatabase.GetRepository<T>(CurrentConnection);

                    // The time stamp and changing unit are set right before removal, so the delete
                    // is recorded as made by the current user.
                    data.TimeStamp = DateTime.Now;
                    data.ChangedOrganisationUnitId = CurrentConnection.User.Id;
                    dataRepository.Remove(data);

                    using (OmTagManager tm = new OmTagManager(CurrentConnection))
                    {
                        IGenericDataRepository<OmDataTag> dataTagRepository = OmDatabase.GetRepository<OmDataTag>(CurrentConnection);

                        // The tags are read again from the store rather than from data.DataTags,
                        // which was cleared above.
                        List<OmDataTag> dataTags = dataTagRepository.GetList(dt => dt.DataId == data.Id);
                        foreach (OmDataTag dataTag in dataTags)
                        {
                            tm.RemoveDataTag(dataTag.TagId, data.Id, dataTag.OrganisationUnitId);
                        }
                    }

                    // needed for concurrency
                    transactionScope.Complete();
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Every failure inside the scope, including one from tag removal, is wrapped as a
                // commit failure; the scope is then disposed without Complete, so the transaction
                // is not committed.
                throw new JalrotorExceptionTransaction("DeleteData<T>: " + ex.Message, JalrotorExceptionCode.Transaction_Commit, ex);
            }
        }

        /// <summary>
        /// Get the data with the given id.
        /// </summary>
        /// <typeparam name="T">The data object to return.</typeparam>
        /// <param name="dataId">The id of the data object.</param>
        /// <returns>The data object or null if there is no object with the specified id.</returns>
        public T GetData<T>(Guid dataId) 
            where T : OmDataEntity
        {
            ListFilter listFilter = new ListFilter { DataId = dataId, SaveFilter = false };
            // SaveFilter is false and the default option name is passed, so a single-record lookup
            // does not replace the user's stored list filter.
            return GetDataList<T>(listFilter, default(FilterOptionName)).FirstOrDefault();
        }

        /// <summary>
        /// Get daten list filtered by list filter.
        /// Specify custom rilter options for update.
        /// </summary>
        /// <typeparam name="T">OmContainer or OmDocument</typeparam>
        /// <param name="filter">the filter to use</param>
        /// <param name="filterType">filter options</param>
        /// <param name="navigationProperties">Expression Lambda to define the data objects to load with DataObject (eg.: x => x.TheObject)</param>
        /// <returns>list osf filtered data</returns>
        public IList<T> GetDataList<T>(ListFilter filter, FilterOptionName filterType,
                                       params Expression<Func<T, object>>[] navigationProperties)
            where T : OmDataEntity
        {
            // update the filter
            using (OmOptionManager om = new OmOptionManager(CurrentConnection))
            {
                // This runs before the user check in GetListExpression, so a missing user fails
                // here rather than with the JalrotorExceptionNull thrown there.
                om.InternalUpdateLastFilterAsync(filterType, filter, CurrentConnection.User.Id);
            }

            // DataTags is always put first in the include list, because the favourite pass below
            // reads data.DataTags on every item; callers' extra navigation properties are appended
            // after it.
            navigationProperties = new Expression<Func<T, object>>[] {d => d.DataTags}.Concat(navigationProperties).ToArray();

            Expression<Func<T, bool>> exp = GetListExpression<T>(filter).Expand();
            IList<T> dataList = OmDatabase.GetRepository<T>(CurrentConnection).GetList(exp, navigationProperties);

            // no data found?
            if (!dataList.Any())
            {
                return dataList;
            }

            // get favorite tag
            IGenericDataRepository<OmTag> taggRepo = OmDatabase.GetRepository<OmTag>(CurrentConnection);
            // The lookup is by the fixed name "SysTagFavorite"; if no such tag exists the list is
            // returned unflagged and, because this return comes before the limit below,
            // filter.First is not applied.
            OmTag sysTagFavorite = taggRepo.GetSingle(t => t.Name == "SysTagFavorite");
            if (sysTagFavorite == null)
            {
                return dataList;
            }

            // mark data as favorite and remove favorite tag from tag list
            foreach (T data in dataList)
            {
                OmDataTag dataTagFavorite = data.DataTags.FirstOrDefault(dt => (dt.TagId == sysTagFavorite.Id));
                if (dataTagFavorite != null)
                {
                    data.IsFavorite = true;
                    // The favourite tag is taken off the loaded tag collection and shown through
                    // IsFavorite instead; the first matching tag is the only one removed.
                    data.DataTags.Remove(dataTagFavorite);
                }
            }

            // Apply first limitation after the favorite filter is processed.
            if (filter != null && filter.First > 0)
                dataList = dataList.Take(filter.First).ToList();

            return dataList;
        }

        /// <summary>
        /// update the data if the SysTimeStamp is changed. Check the Rights.
        /// </summary>
        /// <typeparam name="T">OmContainer or OmDocument</typeparam>
        /// <param name="data">data to update</param>
        /// <param name="checkRight">Apply rights checking if true (default).</param>
        /// <returns>true if the data is updated, false otherwise</returns>
        public bool UpdateData<T>(T data, bool checkRight = true)
            where T : OmDataEntity
        {
            if (data == null)
            {
                throw new JalrotorExceptionNull("UpdateData: No data");
            }

            if (CurrentConnection.User == null)
            {
                throw new JalrotorExceptionRight("UpdateData: No CurrentConnection.User", JalrotorExceptionCode.Right_Invalid);
            }

            using (OmTagManager tm = new OmTagManager(CurrentConnection))
            {
                // Tags are checked first and then detached, so the update below writes only the
                // record itself and not its tag graph.
                tm.InternalCheckDataTags(data.DataTags, data);
                data.DataTags = null;
            }

            IGenericDataRepository<T> dataRepo = OmDatabase.GetRepository<T>(CurrentConnection);
            T dataOld = dataRepo.GetSingle(d => d.Id == data.Id);
            // A missing record or one equal to the stored copy by Compare gives false, and no
            // rights check or write takes place.
            if (dataOld == null || dataOld.Compare(data))
            {
                return false;
            }

            // When checkRight is false, Update rights are not verified.
            if (checkRight)
            {
                using (var rm = new OmRightManager(CurrentConnection))
                {
                    rm.VerifyObjectRight(data.Id, OmRights.RightWrite);
                }
            }

            try
            {
                using (TransactionScope transactionScope = new TransactionScope())
                {
                    // The repository is fetched again inside the scope so that its work joins the
                    // ambient transaction.
                    IGenericDataRepository<T> dataRepository = OmDatabase.GetRepository<T>(CurrentConnection);

                    data.TimeStamp = DateTime.Now;
                    data.ChangedOrganisationUnitId = CurrentConnection.User.Id;
                    data.EntityState = OmEntityWithStringId.EntityStates.Modified;
                    dataRepository.Update(data);

                    // needed for concurrency
                    transactionScope.Complete();
                    return true;
                }
            }
            catch (JalrotorException)
            {
                // Library exceptions are passed on unchanged; only other exceptions are wrapped as
                // commit failures.
                throw;
            }
            catch (Exception ex)
            {
                throw new JalrotorExceptionTransaction("UpdateData<T>: " + ex.Message, JalrotorExceptionCode.Transaction_Commit, ex);
            }
        }

        #endregion
    }
}
