/*
 * Runs the offline-to-server sync for one entity type T. CountItems gives a provisional total,
 * CollectItems pairs every offline-deleted and offline-changed item id with its own handler, and
 * DoSync runs each handler inside the caller's loop handle. SyncToServer.ProcessQueue calls these
 * in that order, counting for all types before collecting and syncing any. When a handler throws,
 * the item is recorded in the shared SyncedItemInfo and reported to the loop handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using PsrClientLayer.Singletons;
using PrisaRio;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.SyncToServer.ItemHandler;
using AlleLio.Language;

namespace JalneRio.SyncToServer
{
    internal partial class SyncBase<T> : ISyncProcess
        where T : OmEntityWithStringId
    {
        /// <summary>
        /// The Name of this type is the resource key for progress text, both here and in
        /// SyncToServer.
        /// </summary>
        public System.Type ProcessType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Set by CountItems and read by RemainingItemsCount only while ItemsToProcess is still
        /// empty.
        /// </summary>
        private int _allItemsCnt;
        protected ConnectionHelper<T> Con { get; }
        /// <summary>
        /// Keyed by IdAsString; each entry holds its own handler instance carrying the delete or
        /// undecided-change operation set in CollectItems.
        /// </summary>
        protected readonly Dictionary<string, ItemHandlerBase<T>> ItemsToProcess = new Dictionary<string, ItemHandlerBase<T>>();

        private readonly SyncedItemInfo _syncInfo;

        public SyncBase(PsrClientLayer.Handler.HandlerSession serverConnection, OmConnectionBase offlineDb, OmConnectionBase offlineDbSyncedWithoutChanges, SyncedItemInfo syncInfo)
        {
            Con = new ConnectionHelper<T>(serverConnection, offlineDb, offlineDbSyncedWithoutChanges);
            _syncInfo = syncInfo;
        }

        public void CountItems()
        {
            // Adds offline-deleted items to items with any offline change time; a non-null
            // LastOfflineChangeTime is what marks an item as changed.
            _allItemsCnt = Con.Repo.GetAllDeleted().Count
                + Con.Repo.GetCount(i => i.LastOfflineChangeTime != default(DateTime?));
        }

        public void CollectItems()
        {
            var deletedList = Con.Repo.GetAllDeleted();

            //For OmDataRight order items so that those with LegitimateId == server User Id come last
            if (typeof(T) == typeof(OmDataRight))
            {
                // OrderBy on a bool puts false before true and keeps the original order within
                // each group, so the current server user's rights move to the end and the others
                // keep their relative order.
                deletedList = deletedList.Cast<OmDataRight>()
                    .OrderBy(x => x.LegitimateId == Con.ServerConnection.CurrentUserId)
                    .ToList()
                    .Cast<T>()
                    .ToList();
            }

            foreach (T deletedItem in deletedList)
            {
                // A new handler per item, because the operation flag is stored on the handler and
                // deleted and changed items need different ones.
                ItemHandlerBase<T> deletedHandler = ItemHandlerBase<T>.FindHandlerForType(Con, _syncInfo);
                deletedHandler.SetDeleteOperation();
                // Dictionary.Add throws on an id that is already a key, so CollectItems can run
                // only once per instance.
                ItemsToProcess.Add(deletedItem.IdAsString, deletedHandler);
            }

            // Items deleted offline are excluded so they are not queued again as changes under the
            // same id.
            var changedList = Con.Repo.GetList(i => !i.DeletedInOfflineMode && i.LastOfflineChangeTime != default(DateTime?));

            //For OmDataRight order items so that those with LegitimateId == server User Id come last
            if (typeof(T) == typeof(OmDataRight))
            {
                changedList = changedList.Cast<OmDataRight>()
                    .OrderBy(x => x.LegitimateId == Con.ServerConnection.CurrentUserId)
                    .ToList()
                    .Cast<T>()
                    .ToList();
            }

            foreach (T changedItem in changedList)
            {
                ItemHandlerBase<T> changedHandler = ItemHandlerBase<T>.FindHandlerForType(Con, _syncInfo);
                changedHandler.SetUndecidedChangeOperation();
                ItemsToProcess.Add(changedItem.IdAsString, changedHandler);
            }
        }

        public int RemainingItemsCount()
        {
            // Fall entweder bereits alles erfolgt ist, oder nach einer Wiederholung noch etwas übrig ist
            if(ItemsToProcess.Count > 0)
                return ItemsToProcess.Count;
            
            // Im ersten Durchgang ist ItemsToProcess leer: dann kommt als provisorischer Wert _allItemsCnt zum Tragen
            return _allItemsCnt;
        }

        public void DoSync(ILoopHandle<ISyncProcess> handle)
        {
            // Per-item loop nested in the outer per-type handle; each id runs under handle.Try so
            // a failing item goes to the error callback below.
            handle.Foreach(ItemsToProcess.Keys, (string id, ILoopHandle<string> idHandle) =>
            {
                ItemHandlerBase<T> worker = ItemsToProcess[id];

                handle.Try(() =>
                {
                    worker.Do(id);
                },
                ex =>
                {
                    // The callback has only the id and the exception, so the item is fetched again
                    // through its handler.
                    T item = worker.GetItem(id);
                    try
                    {
                        // Best effort: if this throws, a warning is logged and the item as first
                        // fetched is still recorded as failed.
                        item = GetMatchingItemsWithDataNameInformation(item);
                    }
                    catch (Exception innerEx)
                    {
                        PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName, "Error while getting more info about item with id:" + item.IdAsString, innerEx, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
                    }

                    // The SyncedItemInfo is shared by every SyncBase in the queue, so it collects
                    // failures of all types.
                    _syncInfo.FailedItemsFromSyncToServer.Add(item);

                    // Stays Guid.Empty when the item does not implement IObjectWithId.
                    Guid dataId = Guid.Empty;
                    string dataName = item.TypedDataName();
                    if (item is AlleRo.IObjectWithId itemWithId)
                    {
                        dataId = itemWithId.Id;
                    }
                    idHandle.ExceptionHappenedForDifferentObject(item, dataId, dataName, ex);

                    string msg = string.Format(OfflineModeSyncResource.ErrorDuringSyncToServer, ex.Message);
                    PsrTrace.ReportMessage(Con.OfflineDb.DatabaseName, msg, ex, PsrTraceCategories.Data, EscalationLevels.WarningMessage);
                });
            },
            new ProgressLoopBehaviour<string>()
            {
                DataProgressInfoSelector = (idAsString) =>
                {
                    // Looks up a localized name by type name, e.g. OmTag; a missing or blank entry
                    // gives "<Unknown type OmTag>".
                    string dataTypeName = OfflineModeSyncResource.ResourceManager.GetString(ProcessType.Name);
                    if (string.IsNullOrWhiteSpace(dataTypeName))
                        dataTypeName = "<Unknown type " + ProcessType.Name + ">";

                    return dataTypeName;
                }
            },
            false);
        }
    }
}
