/*
 * Pushes offline-mode containers and their items to the server during sync, with one action per
 * container. Add creates the container with its ordered items. Edit merges offline item changes
 * into the current server copy. Delete either removes the container on the server or cleans up
 * local records, depending on what the server still holds. Item-level work goes to a nested item
 * handler that shares this handler's server connection and offline databases. After each server
 * call, local data rights, tags, bindings and saved events are moved from offline ids to server
 * ids, and RemoveContainerForResync runs last to drop the container and its items from the offline
 * change set.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using JalrotorExceptionLib;
using AlleRo;
using JalrotorThreadingLib;
using PsrClientLayer;
using PsrClientLayer.Models;
using PrisaRio;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.Extensions;
using AlleLio;
using QuaveVia.PsrService;

#endregion

namespace JalneRio.SyncToServer.ItemHandler
{
    /// <summary> Handles everthing needed for syncing container and its container items </summary>
    internal class ItemHandlerContainer : ItemHandlerBase<OmContainer>
    {
        #region Fields

        /// <summary>
        /// Item handler built over the same server connection, offline database and unchanged
        /// snapshot as this handler, so item operations touch the same stores.
        /// </summary>
        private readonly ItemHandlerContainerItem _itemHandler;
        /// <summary>
        /// Data-binding repository of the offline database; Add uses it to find user bindings of a
        /// container.
        /// </summary>
        private IGenericDataRepository<OmDataBinding> _dataBindingRepo;
        /// <summary>
        /// Read once in the constructor with default false; while false, Add refuses containers
        /// that are bound to a user.
        /// </summary>
        private bool _userRightOptionCanUsePrivateData;

        #endregion

        #region Ct'or

        public ItemHandlerContainer(ConnectionHelper<OmContainer> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
            _itemHandler = new ItemHandlerContainerItem(
                new ConnectionHelper<OmContainerItem>(
                    con.ServerConnection,
                    con.OfflineDb,
                    con.OfflineDbSyncedWithoutChanges));
            _dataBindingRepo = OmDatabase.GetRepository<OmDataBinding>(this.Con.OfflineDb);

            // The option is read only here, so a later change to it is not seen by this instance.
            _userRightOptionCanUsePrivateData = con.ServerConnection.OptionHandler.GetBoolOption(
                "UserRightOptionCanUsePrivateData", false, false, false);
        }

        #endregion

        #region Methods

        /// <summary> Removes container AND its AddedItemIds and DeletedItemIds for resync </summary>
        private void RemoveContainerForResync(
            OmContainer container,
            List<OmContainerItem> srcItems = null)
        {
            // With no list passed in, both deleted and live items of the container are collected,
            // so neither kind stays in the change set.
            if (srcItems == null)
                srcItems = _itemHandler.Con.Repo.GetAllDeleted(i => i.ContainerId == container.Id)
                    .Concat(_itemHandler.Con.Repo.GetList(i => i.ContainerId == container.Id)).ToList();

            // Items are removed before their container.
            foreach (OmContainerItem item in srcItems)
                this.RemoveItemForResync(item);

            this.RemoveItemForResync(container);
        }

        #region Add

        /// <summary> Adds container AND its items </summary>
        /// <param name="srcContainer">Container of OfflineMode</param>
        protected override void Add(OmContainer srcContainer)
        {
            if (!this._userRightOptionCanUsePrivateData)
            {
                // A binding whose parent type is a user marks the container as bound to a user;
                // one such binding is enough to reject the add.
                List<OmDataBinding> curUserBindings = this._dataBindingRepo.GetList(x => x.DataId == srcContainer.Id && x.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser);

                if (curUserBindings.Any())
                {
                    throw new JalrotorExceptionRight("VerifyObjectRight: Insufficient right", JalrotorExceptionCode.RightProtected);
                }
            }

            // Items are reset so the item handler can append only the offline items, converted,
            // before the container is sent.
            JalrotorContainer c = srcContainer.Convert();
            c.Items = new List<JalrotorContainerItem>();
            // Sorting by Position and then Id gives a fixed order, for example two items both at
            // position 2 are ordered by Id; the index loop further down pairs server items with
            // this list by index.
            List<OmContainerItem> srcItems = this._itemHandler.Con.Repo
                .GetList(i => i.ContainerId == srcContainer.Id)
                .OrderBy(i => i.Position)
                .ThenBy(i => i.Id)
                .ToList();

            foreach (OmContainerItem ci in srcItems)
                this._itemHandler.Add(c, ci);

            ConvertDataTags(srcContainer, c);
            // The server's result replaces c, so from here c.Items carry server ids and server
            // positions.
            c = Con.ServerConnection.ContainerHandler.AddContainer(c, null, true, false);

            // RightIds of Items are erased when syncing.
            // Each item is checked by name on the right used by the container - If not same, the value is erased.
            // No handling, if name of used right changed in offline mode!
            foreach (OmContainerItem ci in srcItems)
            {
                // Matching is by name only: with duplicate names, the first server item with that
                // name is taken for each of them.
                JalrotorContainerItem svrItem = c.Items.FirstOrDefault(x => x.Name == ci.Name);

                if (svrItem != null)
                    this.RepairDataRightsById(ci, svrItem);
                else
                    this.RemoveDataRightsForResync(ci);
            }

            // The new data is registered before the count check, so it is recorded even when that
            // check throws.
            SyncItemInfo.AddNewData(c);

            // Because of ?., a null server item list never equals an int, so it always throws,
            // even when no items were sent.
            if (srcItems.Count != c.Items?.Count)
                throw new InvalidOperationException("Server-item-count does not match my item-count! " +
                                                    string.Format("Servercount is {0}, ", c.Items?.Count) + string.Format("my-count is {0}", srcItems.Count));

            // Container-level rights, tags and bindings are re-pointed from the offline id to the
            // server id.
            this.RepairDataRightsById(srcContainer, c);
            this.RepairDataTags(srcContainer, c);
            this.RepairDataBindings(srcContainer.DataType(), srcContainer.Id, c.Id);

            if (c.Items != null)
                for (int i = 0; i < srcItems.Count; i++)
                {
                    OmContainerItem srcItem = srcItems[i];
                    // Items are paired by index; the checks below throw on the first pair whose
                    // type, name or position differ, after earlier pairs were already repaired.
                    JalrotorContainerItem svrItem = c.Items[i];

                    if (srcItem.ContainerItemType != (OmContainerItem.OmContainerItemType)svrItem.ContainerItemType)
                        throw new InvalidOperationException("Itemtypes do not match!");
                    if (srcItem.Name != svrItem.Name)
                        throw new InvalidOperationException("Itemnames do not match!");
                    if (srcItem.Position != svrItem.Position)
                        throw new InvalidOperationException("Itempositions do not match!");

                    this.RepairDataBindings(srcItem.DataType(), srcItem.Id, svrItem.Id);
                    this.RepairSavedEvents(srcItem, svrItem);
                }

            this.RepairSavedEvents(srcContainer, c);
            // The same list that was sent is passed in, so no second query is made.
            this.RemoveContainerForResync(srcContainer, srcItems);
        }

        #endregion

        #region Delete

        /// <summary> Deletes container. Removes all related OfflineModeDatabase entries </summary>
        /// <param name="srcContainer">Container of OfflineMode</param>
        protected override void Delete(OmContainer srcContainer)
        {
            // The change time is needed to compare against the server timestamp below.
            if (!srcContainer.LastOfflineChangeTime.HasValue)
                throw new InvalidOperationException($"{srcContainer.GetType().Name} <{srcContainer.Id}> is marked for deletion but has no OfflineChangeTime!");

            JalrotorContainer container = Con.ServerConnection.ContainerHandler.GetContainer(srcContainer.Id);

            if (container != null)
            {
                // The server copy is newer than the offline change, for example server 10:05
                // against offline 10:00: the offline deletion is dropped and nothing is sent.
                if (container.TimeStamp > srcContainer.LastOfflineChangeTime)
                {
                    this.RemoveContainerForResync(srcContainer);

                    return;
                }

                ConvertDataTags(srcContainer, container);
                JalrotorContainer cont = srcContainer.Convert();

                // Offline-deleted items are included, so the delete request lists every item known
                // locally for the container.
                cont.Items = _itemHandler.Con.Repo
                    .GetListWithDeleted(i => i.ContainerId == cont.Id)
                    .Select(i => i.Convert()).ToList();

                Con.ServerConnection.ContainerHandler.DeleteContainer(cont);
                // This returns early, so the final RemoveContainerForResync at the end of the
                // method is not run a second time on this path.
                this.RemoveContainerForResync(srcContainer);

                return;
            }
            else
            {
                // A container present in the unchanged snapshot was on the server when the offline
                // data was taken, so it has been deleted online since.
                if (Con.RepoWithoutChanges.Exists(srcContainer.IdAsString))
                {
                    // We deleted it in OfflineMode but it was deleted in the mean time by someone else.
                    string msg = "Warning: " + srcContainer.GetType().Name + " <" + srcContainer.Id + "> " +
                                 "was deleted offline and online. History not yet implemented";

                    // This path only logs; the final RemoveContainerForResync still clears the
                    // local entries.
                    PsrTrace.ReportMessage(
                        Con.ServerConnection.Connection.DatabaseName,
                        msg,
                        EscalationLevels.WarningMessage,
                        PsrTraceCategories.ClientOfflineMode);
                }
                else
                {
                    // Item did not exist on server and was deleted afterwards in offline mode.
                    // Delete DataRights and events of item from OfflineModeDb
                    var dataRightRepo = OmDatabase.GetRepository<OmDataRight>(Con.OfflineDb);
                    // Deleted entries are included so that no right of a never-synced container is
                    // left behind.
                    List<OmDataRight> drs = dataRightRepo.GetListWithDeleted(r => r.DataId == srcContainer.Id);

                    if (drs.Count > 0)
                        dataRightRepo.Remove(true, drs.ToArray());

                    var evtRepo = OmDatabase.GetRepository<OmSavedEvent>(Con.OfflineDb);
                    List<OmSavedEvent> evts = evtRepo.GetListWithDeleted(e => e.DataObjectId == srcContainer.Id);

                    if (evts.Count > 0)
                        evtRepo.Remove(true, evts.ToArray());

                    // Each item, deleted or not, gets the same purge of rights and events as the
                    // container.
                    foreach (OmContainerItem item in _itemHandler.Con.Repo.GetListWithDeleted(i => i.ContainerId == srcContainer.Id))
                    {
                        // Item which dont exist on server and were deleted afterwards.
                        // Delete DataRights and events of item from OfflineModeDb
                        drs = dataRightRepo.GetListWithDeleted(r => r.DataId == item.Id);

                        if (drs.Count > 0)
                            dataRightRepo.Remove(true, drs.ToArray());

                        evts = evtRepo.GetListWithDeleted(e => e.DataObjectId == item.Id);

                        if (evts.Count > 0)
                            evtRepo.Remove(true, evts.ToArray());
                    }
                }
            }

            // Delete DataRights and events of container and items from OfflineModeDatabase: Done by RemoveContainerForResync()
            // Remove IdsOfItemsWithChangedDataRights & IdsOfItemsWithChangedTags of container & items of container from OfflineModeDb
            RemoveContainerForResync(srcContainer);
        }

        #endregion

        #region Edit

        /// <summary> Edits container </summary>
        /// <param name="srcContainer">Container of OfflineMode</param>
        protected override void Edit(OmContainer srcContainer)
        {
            // The change time decides below whether offline properties override server properties.
            if (!srcContainer.LastOfflineChangeTime.HasValue)
                throw new InvalidOperationException($"{srcContainer.GetType().Name} " +
                                                    $"<{srcContainer.Id}> is marked for edit but has no OfflineChangeTime!");

            JalrotorContainer container = this.Con.ServerConnection.ContainerHandler.GetContainer(srcContainer.Id);

            // Handling of resynced container (Containeritems handled within the different methods where item has changed/was deleted etc.)
            if (container == null)
            {
                // Container does not exist anymore. It has been replaced by another one which does contain now changes from OfflineMode!
                // Don't sync unnecessarily. Just remove temp handling, delete on DB, no SyncItemInfo
                if (IsItemNewOfflineData(srcContainer))
                {
                    // A container created offline and absent on the server is sent as a new
                    // container instead of being edited.
                    this.Add(srcContainer);

                    return;
                }

                // Remove all temporary ids (like resynced items)
                this.RemoveContainerForResync(srcContainer);

                return;
            }

            // Tags and rights are loaded with the items because added items use them after the
            // update, to repair rights or to discard them.
            List<OmContainerItem> srcItems = _itemHandler.Con.Repo
                .GetListWithDeleted(i => i.ContainerId == srcContainer.Id,
                    i => i.DataTags, i => i.DataRights);

            // The server items are kept aside while container.Items is rebuilt from server items
            // and offline changes.
            List<JalrotorContainerItem> svrItems = container.Items;
            container.Items = new List<JalrotorContainerItem>();

            // Offline property values win only when the server copy has not changed after the
            // offline edit; otherwise the server properties stay and only items are merged.
            if (container.TimeStamp <= srcContainer.LastOfflineChangeTime)
                container.SyncJalrotorDataProperties(srcContainer);

            // Take items of container which are not edited in offlineMode
            container.Items.AddRange(svrItems.Where(
                i => srcItems.All(srcI => srcI.Id != i.Id)));

            List<OmContainerItem> addedItems = new List<OmContainerItem>();

            foreach (OmContainerItem i in srcItems)
            {
                if (i.DeletedInOfflineMode)
                {
                    // deleted
                    this._itemHandler.Delete(container, i);

                    continue;
                }

                // An item with a change time counts as edited if it is in the unchanged snapshot,
                // and as added otherwise.
                if (i.LastOfflineChangeTime != null)
                {
                    if (this._itemHandler.Con.RepoWithoutChanges.Exists(i.IdAsString))
                    {
                        // edited
                        JalrotorContainerItem svrItem = svrItems.FirstOrDefault(svrI => i.Id == svrI.Id);

                        if (svrItem == null)
                            throw new InvalidOperationException($"Item <{i.Id}> of " +
                                                                $"container <{srcContainer.Id}> is NOT marked as added but has no OfflineChangeTime!");

                        _itemHandler.Edit(srcContainer, container, i, svrItem);

                        continue;
                    }

                    // added
                    _itemHandler.Add(container, i);
                    // Added items are remembered so that their offline ids can be mapped to server
                    // ids after the update.
                    addedItems.Add(i);

                    // Will be added on the positioned handed over on adding item.
                    // Since following items shift position by one, the shifting items must be updated also.
                    // This is done on the server when adding/moving via moving item or data ordering!
                    continue;
                }

                // Item exists without LastOfflineChangedTime and was not deleted
                JalrotorContainerItem onlyOnServerI =
                    svrItems.FirstOrDefault(svrI => i.Id == svrI.Id);

                // An item without a change time that is not deleted must still exist on the
                // server; otherwise the method throws.
                if (onlyOnServerI == null)
                    throw new InvalidOperationException($"Item <{i.Id}> of " +
                                                        $"container <{srcContainer.Id}> is NOT marked as added but has no OfflineChangeTime!");

                container.Items.Add(onlyOnServerI);
            }

            // Grouping by name finds clashes, for example an item added offline under a name that
            // was also added online.
            var combinedItems = container.Items.GroupBy(x => x.Name).ToList();

            var replacedItems =
                combinedItems.Where(x => x.Count() > 1).ToList();

            // Items with a unique name are sent as they are.
            var createdItems = combinedItems.Where(x => x.Count() == 1)
                .SelectMany(x => x.ToList()).ToList();

            if (replacedItems.Any())
            {
                container.Items = new List<JalrotorContainerItem>();
                container.Items.AddRange(createdItems);

                foreach (var item in replacedItems)
                {
                    // The server's original item with this name, if there is one, gives the id to
                    // reuse.
                    var existingItem = svrItems.FirstOrDefault(x => x.Name == item.Key);
                    JalrotorContainerItem recentAddedItem = null;

                    // The copy with the newest TimeStampUtc wins; on a tie the first one seen
                    // stays.
                    foreach (var grpItem in item.ToList())
                    {
                        if (recentAddedItem == null ||
                            grpItem.TimeStampUtc > recentAddedItem.TimeStampUtc)
                        {
                            recentAddedItem = grpItem;
                        }
                    }

                    // The newest copy takes over the existing server item's id and is marked
                    // Modified, so the server updates that item. Example: server "Notes" with id A
                    // at 09:00 and offline "Notes" at 09:30, so the 09:30 copy is sent with id A.
                    if (existingItem != null && recentAddedItem != existingItem && recentAddedItem != null)
                    {
                        recentAddedItem.Id = existingItem.Id;
                        recentAddedItem.EntityState = JalrotorEntityState.Modified;
                        recentAddedItem.ContainerId = container.Id;
                    }

                    container.Items.Add(recentAddedItem);
                }
            }

            // Rights are cleared on every item before sending; added items get their offline
            // rights restored afterwards through RepairDataRights.
            foreach (JalrotorContainerItem i in container.Items)
                i.DataRights = null;

            this.ConvertDataTags(srcContainer, container);

            try
            {
                // The returned container replaces the local one, so the id mapping below sees
                // server ids.
                container = Con.ServerConnection.ContainerHandler.UpdateContainer(container);
            }
            catch (JalrotorException ex)
            {
                // catch the NullReference-exception which may occur when users try to sync a container with too many items (>=250).
                // The syncing is then cancelled!
                if (ex.ExceptionCode != JalrotorExceptionCode.NullReference)
                    throw;

                // Only the NullReference code is logged; every JalrotorException is rethrown, so
                // the final cleanup for this container is not reached.
                PsrTrace.ReportMessage(
                    Con.ServerConnection.Connection.DatabaseName,
                    $"Warning: Updating {typeof(JalrotorContainer).Name} <{srcContainer.Id}> on server failed. Syncing is cancelled.",
                    EscalationLevels.WarningMessage,
                    PsrTraceCategories.ClientOfflineMode);

                throw;
            }

            if (container.Items != null && addedItems.Count > 0)
            {
                // Update IDs of items on temporary IDs of AddedItemIds
                foreach (OmContainerItem srcItem in addedItems)
                {
                    // Added items had offline ids, so they are found by type and position rather
                    // than by id.
                    JalrotorContainerItem svrItem = container.Items.FirstOrDefault(i =>
                        i.ContainerItemType == (JalrotorContainerItemType)srcItem.ContainerItemType && i.Position == srcItem.Position);

                    // A missing item, or a different name at that position, means the added item
                    // did not survive the update.
                    if (svrItem == null || svrItem.Name != srcItem.Name)
                    {
                        string msg = $"Warning: {typeof(JalrotorContainerItem).Name} of type {srcItem.ContainerItemType} was newly " +
                                     $"added on position <{srcItem.Position}> but after updating server it disappeared.";

                        PsrTrace.ReportMessage(
                            Con.ServerConnection.Connection.DatabaseName,
                            msg,
                            EscalationLevels.WarningMessage,
                            PsrTraceCategories.ClientOfflineMode);

                        // The tags and rights of the vanished item are detached and taken out of
                        // the resync bookkeeping, so they are not sent again.
                        if (srcItem.DataTags != null)
                        {
                            foreach (OmDataTag dt in srcItem.DataTags)
                            {
                                dt.Data = null;
                                dt.Tag = null;
                                dt.OrganisationUnit = null;
                                RemoveItemForResync(this.Con.OfflineDb, dt);
                            }

                            srcItem.DataTags = null;
                        }

                        if (srcItem.DataRights != null)
                        {
                            foreach (OmDataRight dr in srcItem.DataRights)
                            {
                                dr.Data = null;
                                dr.Legitimate = null;
                                RemoveItemForResync(this.Con.OfflineDb, dr);
                            }

                            srcItem.DataRights = null;
                        }

                        continue;
                    }

                    // Bindings, rights and saved events of the added item are moved to its server
                    // id.
                    this.RepairDataBindings(srcItem.DataType(), srcItem.Id, svrItem.Id);
                    this.RepairDataRights(srcItem, svrItem);
                    this.RepairSavedEvents(srcItem, svrItem);
                }
            }

            // The full item list is passed in, including offline-deleted items, so all of them
            // leave the change set.
            this.RemoveContainerForResync(srcContainer, srcItems);
        }



        #endregion

        #region Misc

        /// <summary>
        /// defines the user-right as owner of a newly added container
        /// </summary>
        private void UseRightTemplate(JalrotorContainer container, Guid? baseContainerId, Guid omContainerId)
        {
            // Without a base container id there is no template to inherit from, so nothing is
            // done.
            if (container == null || baseContainerId == null || baseContainerId == Guid.Empty)
                return;
                    
            // The owner is the group or user that the offline container is bound to.
            OmDataBinding binding = OmDatabase.GetRepository<OmDataBinding>(Con.OfflineDb).GetSingle(db => db.DataId == omContainerId && (db.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeGroup || db.ParentDataType == JalrotorEntityObjectType.EntityObjectTypeUser));
            Guid ownerId;

            if (binding == null)
            {
                PsrTrace.ReportMessage(
                    Con.ServerConnection.Connection.DatabaseName,
                    $"Warning: Could not find parentOu for {typeof(JalrotorContainer).Name} with Id " +
                    $"{container.Id}! Using rights and templates of current user...",
                    EscalationLevels.WarningMessage,
                    PsrTraceCategories.ClientOfflineMode);
                // With no binding, the rights and templates of the current user are used.
                ownerId = Con.ServerConnection.CurrentUserId;
            }
            else
            {
                ownerId = binding.ParentDataId;
            }

            // The owner's default template group is passed to the inheritance model.
            Guid groupId = Con.ServerConnection.TemplateHandler.GetDefaultOrganisationUnitTemplateGroupId(ownerId, false);

            // The model runs on the calling thread and calls back with each item id it handles.
            new InheritanceModel(Con.ServerConnection.SessionId, ownerId, JalrotorEntityObjectType.EntityObjectTypePassword, baseContainerId.Value, groupId, container,
                itemId =>
                    {
                        JalrotorContainerItem item = container.Items.FirstOrDefault(i => i.Id == itemId);

                        if (item == null)
                            return;

                        List<OmDataRight> drs = OmDatabase.GetRepository<OmDataRight>(Con.OfflineDb).GetList(dr => dr.DataId == itemId);
                        // Item keys are recovered from the offline data rights; if none can be
                        // decrypted, the item is skipped.
                        byte[] keys = Con.OfflineDb.UserKeys.DecryptDataRight(drs);

                        if (keys == null)
                            return;

                        using (var rh = new PsrClientLayer.Handler.GenericRightHandler(Con.ServerConnection.SessionId,
                            Con.ServerConnection.Connection, item))
                        {

                            // Keys are re-encrypted through the right handler, with a flag set
                            // when the application type is Asp.
                            rh.EncryptRightKeys(keys, CurrentSession.ApplicationType == ApplicationType.Asp);
                        }
                    }).StartInCurrentThread();
        }

        #endregion

        #endregion

        /// <summary>
        /// Tags are detached and removed from the resync bookkeeping before the base class handles
        /// the item itself.
        /// </summary>
        protected override void RemoveItemForResync<TItem>(TItem item)
        {
            if (item.DataTags != null)
            {
                foreach (OmDataTag dt in item.DataTags)
                {
                    // Navigation references are cleared so that the tag is removed on its own,
                    // without the related data, tag or organisation unit.
                    dt.Data = null;
                    dt.Tag = null;
                    dt.OrganisationUnit = null;

                    RemoveItemForResync(this.Con.OfflineDb, dt);
                }
            }

            base.RemoveItemForResync(item);
        }
    }
}
