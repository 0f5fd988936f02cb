using System;
using System.Collections.Generic;
using System.Linq;
using ElnoTra;
using ElnoTra.FilterObjects;
using ElnoTra.Repositories;
using PelreTec.Structure;
using WelroDex;
using PrisaRio;

namespace DalvoFen.Manager
{
    /// <summary>
    /// Abstract base class
    /// Provides the DAL for all data management for the according context
    /// </summary>
    internal abstract class OmManagerBase : IDisposable
    {
        #region Init
        /// <summary>
        /// Constructor
        /// </summary>
        protected readonly OmConnection CurrentConnection;
        public OmManagerBase(OmConnection connection)
        {
            CurrentConnection = connection;
        }
        #endregion
        #region DAL
        /// <summary>
        /// The rights check is applied inside OmDataManager; the manager is created per call and
        /// disposed before the result is returned.
        /// </summary>
        internal T GetDataWithRightCheck<T>(Guid dataId) where T : OmDataEntity
        {
            using (var omDataManager = new OmDataManager(CurrentConnection))
            {
                return omDataManager.GetData<T>(dataId);
            }
        }
        
        /// <summary>
        /// Gets single data from specific data table using the guid to specify the object
        /// </summary>
        /// <typeparam name="T">Data class type</typeparam>
        /// <returns>An instance of defined OmData derived class</returns>
        internal T GetData<T>(Guid dataId) where T : OmEntityWithGuid => OmDatabase.GetRepository<T>(CurrentConnection).GetSingle(i => i.Id == dataId);
        /// <summary>
        /// Gets a list from specific data table after filtering
        /// </summary>
        /// <typeparam name="T">Data class type</typeparam>
        /// <param name="filter">Needed filters</param>
        /// <param name="filterType">Type of filter</param>
        /// <returns>A list of specified data entities</returns>
        internal IEnumerable<T> GetDataListWithRightCheck<T>(ListFilter filter, FilterOptionName filterType)
            where T : OmDataEntity
        {
            using (var omDataManager = new OmDataManager(CurrentConnection))
            {
                // A null filter is replaced by an empty ListFilter before it reaches the data
                // manager.
                filter = filter ?? new ListFilter();
                return omDataManager.GetDataList<T>(filter, filterType);
            }
        }
        
        /// <summary>
        /// Gets a list from specific data table without right filter
        /// </summary>
        /// <typeparam name="T">Data class type</typeparam>
        /// <returns>A list of specified data entities</returns>
        internal List<T> GetAll<T>() where T : OmEntityWithStringId
        {
            return OmDatabase.GetRepository<T>(CurrentConnection).GetAll();
        }
        #endregion

        #region helper

        protected void FillDependencyProperty<TClass, TPropertyType>(IList<TClass> items, Func<TClass, Guid> getIdOfProperty,
            Action<TClass, OmDataEntity> changeOperation)
            where TClass : OmEntityWithStringId
            where TPropertyType : OmDataEntity
        {
            // Times the whole fill, including argument validation and the database query.
            using (new TimeMeasure())
            {
                if (items == null)
                {
                    throw new ArgumentNullException("items");
                }

                // An empty list returns before the delegate checks, so null delegates go
                // unreported and no query is run.
                if (items.Count == 0)
                {
                    return;
                }

                if (getIdOfProperty == null)
                {
                    throw new ArgumentNullException("getIdOfProperty");
                }

                if (changeOperation == null)
                {
                    throw new ArgumentNullException("changeOperation");
                }

                // Items are grouped by related id so each related record is fetched once and
                // assigned to every item that references it.
                var dictionary = new Dictionary<Guid, List<TClass>>();
                foreach (var item in items)
                {
                    var id = getIdOfProperty(item);
                    if (!dictionary.ContainsKey(id))
                    {
                        dictionary.Add(id, new List<TClass>());
                    }

                    dictionary[id].Add(item);
                }

                // The keys are copied to a list so the query predicate can translate Contains into
                // a single set-based lookup.
                var keyList = dictionary.Keys.ToList();
                var repo = new OmDataRightCheckRepository<TPropertyType>(CurrentConnection, OmRights.RightRead);
                // Records deleted offline are excluded, so items pointing at them keep their
                // current property value and changeOperation is not called for them.
                foreach (var obj in repo.GetList(d => keyList.Contains(d.Id) && !d.DeletedInOfflineMode))
                {
                    // Every returned id came from the dictionary keys, so this lookup cannot miss.
                    foreach (var instance in dictionary[obj.Id])
                    {
                        changeOperation(instance, obj);
                    }
                }
            }
        }

        #endregion
        #region SQL date limits

        /// <summary>
        /// The day after the SQL Server datetime minimum of 1753-01-01, giving one day of headroom.
        /// </summary>
        internal static readonly DateTime SqlMinDate = new DateTime(1753, 1, 2);
        internal static readonly DateTime SqlMaxDate = new DateTime(9999, 12, 31);

        #endregion
        #region IDisposable Members
        /// <summary>
        /// Implemented for IDisposable, not need any more here
        /// </summary>
        public virtual void Dispose()
        { }
        #endregion
    }
}
