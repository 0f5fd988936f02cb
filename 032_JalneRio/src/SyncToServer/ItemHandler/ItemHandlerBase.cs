/*
 * Base for per-entity-type handlers that push offline-database changes to the server. A caller
 * gets a concrete handler from FindHandlerForType and sets its operation once, through
 * SetDeleteOperation or SetUndecidedChangeOperation. It then calls Do with item ids; Do loads each
 * item from the offline repository, runs the operation and records success or failure on the item.
 * The undecided change becomes Add or Edit at the first Do, judged by the item's last failed
 * operation or by whether its id exists in RepoWithoutChanges. Protected helpers move tags,
 * rights, bindings and saved events in the offline database from an entity's old id to the id of
 * its server-side counterpart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using TorsaRo;
using AlleRo;
using PrisaRio;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.Extensions;
using PsrServiceClientLayer;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    internal abstract class ItemHandlerBase<T> where T : OmEntityWithStringId
    {
        protected readonly ConnectionHelper<T> Con;
        /// <summary>
        /// The action Do runs. It is set once by SetDeleteOperation or SetUndecidedChangeOperation.
        /// When it starts as ChangeDecider, it is overwritten with Add or Edit during the first Do,
        /// so later Do calls on the same instance reuse that first decision without deciding again.
        /// SetLastSyncHadError compares it against Add, Edit and Delete to pick the error code.
        /// </summary>
        private Action<T> _operation;
        internal SyncedItemInfo SyncItemInfo;

        protected ItemHandlerBase(ConnectionHelper<T> con, SyncedItemInfo syncItemInfo)
        {
            Con = con;
            SyncItemInfo = syncItemInfo;
        }

        /// <summary>
        /// The guard lets the call through only while _operation is null or still ChangeDecider. A
        /// previously failed Edit or Add is checked before the existence test, so a retry repeats
        /// the failed operation. For example, an item whose last Add failed is added again even if
        /// its id now exists in RepoWithoutChanges.
        /// </summary>
        private void ChangeDecider(T item)
        {
            if (_operation != null && _operation != ChangeDecider)
            {
                throw new InvalidOperationException("Programmierfehler? _operation ist bereits gesetzt!");
            }
            if (item.LastSyncHadError && item.LastSyncErrorOperation == SyncErrorOperation.SyncErrorOperationEdit)
            {
                _operation = Edit;
            }
            else if (item.LastSyncHadError && item.LastSyncErrorOperation == SyncErrorOperation.SyncErrorOperationAdd)
            {
                _operation = Add;
            }
            else if (Con.RepoWithoutChanges.Exists(item.IdAsString))
            {
                _operation = Edit;
            }
            else
            {
                _operation = Add;
            }
            // _operation already holds Add or Edit at this point, so if this call throws,
            // SetLastSyncHadError maps it to the matching error operation instead of None.
            _operation(item);
        }

        /// <summary>
        /// Searches including deleted rows, so items pending deletion are still found. Zero matches
        /// yields null only for OmSavedEvent, and Do then skips the id. For any other type, zero
        /// matches or more than one match throws.
        /// </summary>
        public T GetItem(string itemId)
        {
            var byId = Con.Repo.GetListWithDeleted(i => i.IdAsString == itemId);
            if (byId.Count == 0 && typeof(T) == typeof(OmSavedEvent))
            {
                return null;
            }
            if (byId.Count == 0)
            {
                throw new InvalidOperationException($"Item with id {itemId} not found!");
            }
            if (byId.Count > 1)
            {
                throw new InvalidOperationException($"Item with id {itemId} matched multiple times!");
            }
            return byId.First();
        }

        protected abstract void Add(T item);

        /// <summary>
        /// Appends to dst one converted tag for each offline data tag of src whose Id is not yet in
        /// dst.DataTags, so repeated calls add no duplicates.
        /// </summary>
        protected void ConvertDataTags(OmDataEntity src, JalrotorData dst)
        {
            if (dst.DataTags == null)
            {
                dst.DataTags = new List<JalrotorDataTag>();
            }
            // Replaces whatever src.DataTags held with the offline rows for src.Id. Tag and
            // OrganisationUnit are named here because they are read below.
            src.DataTags = OmDatabase.GetRepository<OmDataTag>(Con.OfflineDb).GetList(
                dt => dt.DataId == src.Id, dt => dt.Tag, dt => dt.OrganisationUnit);
            var tagHandler = Con.ServerConnection.TagHandler;
            if (src.DataTags != null)
            {
                foreach (var srcDt in src.DataTags)
                {
                    if (!dst.DataTags.Any(i => i.Id == srcDt.Id))
                    {
                        var newDt = srcDt.Convert();
                        newDt.Data = dst;
                        newDt.OrganisationUnit = srcDt.OrganisationUnit?.Convert();
                        // The server's tag for TagId wins; the local Tag is converted only when
                        // the server returns none.
                        newDt.Tag = tagHandler.GetTagsFromTagIds(new List<Guid> {srcDt.TagId}).FirstOrDefault() ??
                                    srcDt.Tag.Convert();
                        dst.DataTags.Add(newDt);
                    }
                }
            }
        }

        protected abstract void Delete(T item);
        protected abstract void Edit(T item);

        /// <summary>
        /// Instance shorthand for the static MarkItemSynced, using this handler's offline database.
        /// </summary>
        protected void MarkItemSynced<TItem>(TItem item) where TItem : OmEntityWithStringId
        {
            MarkItemSynced(Con.OfflineDb, item);
        }

        /// <summary>
        /// Unlike ChangeDecider, a failed Edit does not take precedence here. An item whose last
        /// Edit failed and whose id is absent from RepoWithoutChanges returns true, although
        /// ChangeDecider would choose Edit for it.
        /// </summary>
        protected bool IsItemNewOfflineData(T item)
        {
            return item.LastSyncHadError && item.LastSyncErrorOperation == SyncErrorOperation.SyncErrorOperationAdd ||
                   !Con.RepoWithoutChanges.Exists(item.IdAsString);
        }

        /// <summary>
        /// The object's DataTags and DataRights references are cleared before the item itself is
        /// removed from the offline database.
        /// </summary>
        protected virtual void RemoveItemForResync<TItem>(TItem item) where TItem : OmDataEntity
        {
            item.DataTags = null;
            item.DataRights = null;
            RemoveItemForResync(Con.OfflineDb, item);
        }

        /// <summary>
        /// Runs two passes over offline bindings: those where oldId is the child (DataId) and those
        /// where it is the parent. Each such row is removed and re-added under newId with state
        /// Added, unless the server already lists that binding. For example, a local binding
        /// oldId→P is dropped without replacement when the server already returns newId→P.
        /// </summary>
        protected void RepairDataBindings(JalrotorEntityObjectType type, Guid oldId, Guid newId)
        {
            var offlineRepo = OmDatabase.GetRepository<OmDataBinding>(Con.OfflineDb);
            var serverDataBindings = Con.ServerConnection.DataBindingHandler.GetDataBindingByData(newId, null);
            foreach (var item in offlineRepo.GetList(db => db.DataType == type && db.DataId == oldId))
            {
                offlineRepo.Remove(true, item);
                if (!serverDataBindings.Any(d => d.DataId == newId && d.ParentDataId == item.ParentDataId))
                {
                    offlineRepo.Add(
                        new OmDataBinding(newId, type, item.ParentDataId, item.ParentDataType)
                        {
                            EntityState = OmEntityWithStringId.EntityStates.Added
                        });
                }
            }

            // The second pass checks against the server's bindings that have newId as parent.
            serverDataBindings = Con.ServerConnection.DataBindingHandler.GetDataBindingByParent(newId, null);
            foreach (var item in offlineRepo.GetList(db => db.ParentDataType == type && db.ParentDataId == oldId))
            {
                offlineRepo.Remove(true, item);
                if (!serverDataBindings.Any(d => d.DataId == item.DataId && d.ParentDataId == newId))
                {
                    offlineRepo.Add(new OmDataBinding(item.DataId, item.DataType, newId, type)
                    {
                        EntityState = OmEntityWithStringId.EntityStates.Added
                    });
                }
            }
        }

        /// <summary>
        /// Each right of entity is removed as Deleted and then re-added as the same object, with
        /// DataId set to the new id and state Added. Any row, including deleted ones, that already
        /// has the new DataId and the same LegitimateId is removed first, so the pair is not stored
        /// twice.
        /// </summary>
        protected void RepairDataRightsById(OmDataEntity entity, JalrotorData newEntity)
        {
            var offlineRepo = OmDatabase.GetRepository<OmDataRight>(Con.OfflineDb);
            foreach (var dr in offlineRepo.GetList(x => x.DataId == entity.Id))
            {
                dr.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                offlineRepo.Remove(true, dr);

                dr.DataId = newEntity.Id;
                dr.EntityState = OmEntityWithStringId.EntityStates.Added;
                var conflictingDr = offlineRepo.GetSingleWithDeleted(x =>
                    x.DataId == dr.DataId && x.LegitimateId == dr.LegitimateId);
                if (conflictingDr != null)
                {
                    conflictingDr.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                    offlineRepo.Remove(true, conflictingDr);
                }

                offlineRepo.Add(true, dr);
            }
        }

        /// <summary>
        /// Marks every offline right of entity as Deleted and removes it, leaving nothing under its
        /// id.
        /// </summary>
        protected void RemoveDataRightsForResync(OmDataEntity entity)
        {
            var offlineRepo = OmDatabase.GetRepository<OmDataRight>(Con.OfflineDb);
            foreach (var dr in offlineRepo.GetList(x => x.DataId == entity.Id))
            {
                dr.EntityState = OmEntityWithStringId.EntityStates.Deleted;
                offlineRepo.Remove(true, dr);
            }
        }

        /// <summary>
        /// Only local rights whose LegitimateId the server currently grants on the new id are moved
        /// to it. Every other right stays under the old id and is reported through PsrTrace.
        /// entity.DataRights is also replaced with the freshly loaded list.
        /// </summary>
        protected void RepairDataRights(OmDataEntity entity, JalrotorData newEntity)
        {
            var rights = Con.ServerConnection.RightHandler.GetLegitimateDataRightsWithTemporalRights(newEntity.Id,
                DateTime.Now, DateTime.Now).ToList();
            var offlineRepo = OmDatabase.GetRepository<OmDataRight>(Con.OfflineDb);
            entity.DataRights = offlineRepo.GetList(r => r.DataId == entity.Id);
            foreach (var dr in entity.DataRights)
            {
                if (rights.Any(r => r.LegitimateId == dr.LegitimateId))
                {
                    offlineRepo.Remove(true, dr);

                    dr.DataId = newEntity.Id;
                    dr.EntityState = OmEntityWithStringId.EntityStates.Added;
                    offlineRepo.Add(dr);
                }
                else
                {
                    PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                        $"Dem Element mit Id {newEntity.Id} konnte der Legitimate {dr.LegitimateId} nicht gesetzt werden: "
                        + "DataRight-Abfrage (wohl über GenericRightHandler.SaveRights()) noch nicht implementiert! "
                        + "Derzeit ist 'Rechte-Zuweisen an andere Benutzer' im Offlinemodus nicht erlaubt! ");
                }
            }
        }

        /// <summary>
        /// Re-keys each offline data tag of srcEntity to the new id in place, clearing its Data
        /// reference and saving it as Modified.
        /// </summary>
        protected void RepairDataTags(OmDataEntity srcEntity, JalrotorData newEntity)
        {
            var offlineRepo = OmDatabase.GetRepository<OmDataTag>(Con.OfflineDb);
            foreach (var dt in offlineRepo.GetList(i => i.DataId == srcEntity.Id))
            {
                dt.DataId = newEntity.Id;
                dt.Data = null;
                dt.EntityState = OmEntityWithStringId.EntityStates.Modified;

                offlineRepo.Update(true, dt);
            }
        }

        /// <summary>
        /// Re-keys each offline saved event of srcEntity to the new id in place, saving it as
        /// Modified.
        /// </summary>
        protected void RepairSavedEvents(OmDataEntity srcEntity, JalrotorData newEntity)
        {
            var offlineRepo = OmDatabase.GetRepository<OmSavedEvent>(Con.OfflineDb);
            foreach (var se in offlineRepo.GetList(i => i.DataObjectId == srcEntity.Id))
            {
                se.DataObjectId = newEntity.Id;
                se.EntityState = OmEntityWithStringId.EntityStates.Modified;

                offlineRepo.Update(true, se);
            }
        }

        /// <summary>
        /// Requires the operation to be set first. A null item, possible only for a missing
        /// OmSavedEvent, is skipped.
        /// </summary>
        public void Do(string itemId)
        {
            if (_operation == null)
            {
                throw new InvalidOperationException("Programmierfehler? _operation ist nicht gesetzt!");
            }

            var item = GetItem(itemId);
            if (item == null)
            {
                return;
            }
            try
            {
                _operation(item);

                try
                {
                    // A failure to record success is swallowed, so the completed operation still
                    // counts as done.
                    SetLastSyncHadError(item, false);
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
                try
                {
                    // The original exception is rethrown below; a failure while recording the
                    // error is swallowed so it cannot replace that exception.
                    SetLastSyncHadError(item, true);
                }
                catch (Exception)
                {
                    // dann halt nicht
                }

                throw;
            }
        }

        private void SetLastSyncHadError(T item, bool hadError)
        {
            // Success always records None. On failure the code follows _operation. If
            // ChangeDecider threw before choosing, _operation is still ChangeDecider, none of the
            // branches match, and None is recorded with hadError true.
            SyncErrorOperation syncErrorOp = SyncErrorOperation.SyncErrorOperationNone;
            if (hadError)
            {
                if (_operation == Add)
                {
                    syncErrorOp = SyncErrorOperation.SyncErrorOperationAdd;
                }
                else if (_operation == Edit)
                {
                    syncErrorOp = SyncErrorOperation.SyncErrorOperationEdit;
                }
                else if (_operation == Delete)
                {
                    syncErrorOp = SyncErrorOperation.SyncErrorOperationDelete;
                }
            }

            // Skips the write when nothing changes. For example, an Edit that fails again on an
            // item already marked Edit-failed causes no update.
            if (item.LastSyncHadError == hadError && item.LastSyncErrorOperation == syncErrorOp)
            {
                return;
            }
            item.LastSyncHadError = hadError;
            item.LastSyncErrorOperation = syncErrorOp;
            UpdateItem(item);
        }

        /// <summary>
        /// An item whose id is no longer in Con.Repo, such as one removed by the operation, is only
        /// marked Modified in memory and not written.
        /// </summary>
        private void UpdateItem(T item)
        {
            item.EntityState = OmEntityWithStringId.EntityStates.Modified;
            if (!Con.Repo.Exists(item.IdAsString))
            {
                return;
            }
            Con.Repo.Update(item);
        }

        /// <summary>
        /// Matches T by exact type against each handled entity type. The as casts succeed because T
        /// equals the tested type. Any other type, including a subtype of a listed one, throws
        /// NotImplementedException.
        /// </summary>
        public static ItemHandlerBase<T> FindHandlerForType(ConnectionHelper<T> con, SyncedItemInfo syncItemInfo)
        {
            if (typeof(T) == typeof(OmDataBinding))
            {
                return new ItemHandlerDataBinding(con as ConnectionHelper<OmDataBinding>, syncItemInfo) as
                    ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmOption))
            {
                return new ItemHandlerOptions(con as ConnectionHelper<OmOption>, syncItemInfo) as ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmContainer))
            {
                return new ItemHandlerContainer(con as ConnectionHelper<OmContainer>, syncItemInfo) as
                    ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmDataTag))
            {
                return new ItemHandlerDataTags(con as ConnectionHelper<OmDataTag>, syncItemInfo) as ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmSavedEvent))
            {
                return new ItemHandlerSavedEvent(con as ConnectionHelper<OmSavedEvent>, syncItemInfo) as
                    ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmTag))
            {
                return new ItemHandlerTags(con as ConnectionHelper<OmTag>, syncItemInfo) as ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmDataRight))
            {
                return new ItemHandlerRights(con as ConnectionHelper<OmDataRight>, syncItemInfo) as
                    ItemHandlerBase<T>;
            }

            if (typeof(T) == typeof(OmApplication))
            {
                return new ItemHandlerApplication(con as ConnectionHelper<OmApplication>, syncItemInfo) as
                    ItemHandlerBase<T>;
            }
            throw new NotImplementedException("Unknown type " + typeof(T).Name);
        }

        /// <summary>
        /// Clears LastOfflineChangeTime and saves the item as Modified in the given offline
        /// database.
        /// </summary>
        public static void MarkItemSynced<TItem>(OmConnectionBase offlineDbConnection, TItem item) where TItem : OmEntityWithStringId
        {
            var repo = OmDatabase.GetRepository<TItem>(offlineDbConnection);
            item.LastOfflineChangeTime = null;
            item.EntityState = OmEntityWithStringId.EntityStates.Modified;
            repo.Update(true, item);
        }

        /// <summary>
        /// Removes the item from the given offline database's repository for TItem.
        /// </summary>
        public static void RemoveItemForResync<TItem>(OmConnectionBase offlineDbConnection, TItem item)
            where TItem : OmEntityWithStringId
        {
            var repo = OmDatabase.GetRepository<TItem>(offlineDbConnection);
            repo.Remove(true, item);
        }

        /// <summary>
        /// Allowed only once per instance, and not after SetUndecidedChangeOperation.
        /// </summary>
        public void SetDeleteOperation()
        {
            if (_operation != null)
            {
                throw new InvalidOperationException("Programmierfehler? _operation ist bereits gesetzt!");
            }
            _operation = Delete;
        }

        /// <summary>
        /// Allowed only once per instance. The actual Add or Edit is chosen by ChangeDecider during
        /// the first Do.
        /// </summary>
        public void SetUndecidedChangeOperation()
        {
            if (_operation != null)
            {
                throw new InvalidOperationException("Programmierfehler? _operation ist bereits gesetzt!");
            }
            _operation = ChangeDecider;
        }
    }
}
