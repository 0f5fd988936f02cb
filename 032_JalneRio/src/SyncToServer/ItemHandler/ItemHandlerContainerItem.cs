/*
 * Converts offline container items into server-side entities, attaches them to a destination
 * container and marks each as Added, Modified or Deleted. Add does the conversion. Edit and Delete
 * first fetch the current server copy by id and compare its TimeStamp with the item's
 * LastOfflineChangeTime to decide whether the offline change wins. DeleteFinaly reuses Add or a
 * fetched server item and marks it Deleted. When the server has no copy, whether
 * RepoWithoutChanges still holds the id selects the branch taken.
 */
using System.Linq;
using PsrClientLib;
using PrisaRio;
using ElnoTra;
using PelreTec.Structure;
using JalneRio.Extensions;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    /// <summary>
    /// Syncs offline container items to server
    /// </summary>
    internal class ItemHandlerContainerItem
    {
        /// <summary>
        /// Shared by every method: it supplies the server connection, the offline database and
        /// RepoWithoutChanges.
        /// </summary>
        public ConnectionHelper<OmContainerItem> Con { get; }


        public ItemHandlerContainerItem(ConnectionHelper<OmContainerItem> con)
        {
            this.Con = con;
        }

        /// <summary>
        /// Without destItem, Add converts and attaches the offline item, and the Guid.Empty
        /// ContainerId it sets is replaced with destContainer.Id. With destItem, the server item is
        /// attached unchanged. Either way the attached item ends up Deleted, which overrides the
        /// Added state set by Add.
        /// </summary>
        private void DeleteFinaly(JalrotorContainer destContainer, OmContainerItem srcItem, JalrotorContainerItem destItem = null)
        {
            JalrotorContainerItem item = destItem ?? this.Add(destContainer, srcItem);
            if (destItem == null)
                item.ContainerId = destContainer.Id;
            else
                destContainer.Items.Add(destItem);
            item.EntityState = JalrotorEntityState.Deleted;
        }

        public JalrotorContainerItem Add(JalrotorContainer destContainer, OmContainerItem srcItem)
        {
            JalrotorContainerItem destItem = srcItem.Convert();
            destItem.BaseContainerItem = srcItem.BaseContainerItem?.Convert();
            // Edit and DeleteFinaly overwrite this with destContainer.Id afterwards, but items
            // added through Edit's not-on-server path keep Guid.Empty.
            destItem.ContainerId = System.Guid.Empty;
            destItem.Policy = srcItem.Policy?.Convert();
            // Null collections on the source stay null here rather than becoming empty lists.
            destItem.ChildDataBindings = srcItem.ChildDataBindings?.Select(cb => cb.Convert()).ToList();
            destItem.ParentDataBindings = srcItem.ParentDataBindings?.Select(cb => cb.Convert()).ToList();
            destItem.DataRights = srcItem.DataRights?.Select(cb => cb.Convert()).ToList();
            destItem.EntityState = JalrotorEntityState.Added;

            destContainer.Items.Add(destItem);
            return destItem;
        }

        public void Delete(JalrotorContainer destContainer, OmContainerItem srcItem)
        {
            // The timestamp comparison below needs the offline change time, so an item without one
            // is rejected before any server call.
            if (!srcItem.LastOfflineChangeTime.HasValue)
                throw new System.InvalidOperationException(
                    $"Item <{srcItem.Id}> of container <{destContainer.Id}> is marked for deletion but has no OfflineChangeTime!");

            
            JalrotorContainerItem srvItem = Con.ServerConnection.ContainerHandler.GetContainerItem(srcItem.Id);
            if (srvItem != null)
            {
                // IF srvItem was modified after the offline deletion occured, we skip the deletion 
                if (srvItem.TimeStamp > srcItem.LastOfflineChangeTime)
                    return;

                // Equal timestamps reach this call, so on a tie the offline deletion wins.
                DeleteFinaly(destContainer, srcItem, srvItem);
            }
            else
            {
                // Item not found on server! It was deleted online or on the server and we successfully synced a previous offline delete
                if (Con.RepoWithoutChanges.Exists(srcItem.IdAsString))
                {
                    PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                        $"Warning: Item <{srcItem.Id}> of container <{destContainer.Id}> was deleted offline and online. History not yet implemented",
                        EscalationLevels.NormalMessage, PsrTraceCategories.TracingNotForwardedAndNotStoredInDb);
                }
                else
                {
                    // Nothing is attached to destContainer in this branch. The item's offline data
                    // rights (matched by DataId) and saved events (matched by DataObjectId) are
                    // removed, including rows already flagged deleted. Empty results skip the
                    // Remove call.
                    IGenericDataRepository<OmDataRight> repo = OmDatabase.GetRepository<OmDataRight>(this.Con.OfflineDb);
                    var rights = repo.GetListWithDeleted(r => r.DataId == srcItem.Id);
                    if(rights.Count > 0)
                        repo.Remove(true, rights.ToArray());

                    IGenericDataRepository<OmSavedEvent> eventRepo = OmDatabase.GetRepository<OmSavedEvent>(this.Con.OfflineDb);
                    var events = eventRepo.GetListWithDeleted(e => e.DataObjectId == srcItem.Id);
                    if(events.Count > 0)
                        eventRepo.Remove(true, events.ToArray());
                }
            }
        }

        public void Edit(OmContainer srcContainer, JalrotorContainer destContainer, OmContainerItem srcItem, JalrotorContainerItem srvItem)
        {
            if (!srcItem.LastOfflineChangeTime.HasValue)
                throw new System.InvalidOperationException(
                    $"Item <{srcItem.Id}> of container <{destContainer.Id}> is marked for edit but has no OfflineChangeTime!");

            // The srvItem argument is not used for this lookup; the server copy is fetched again
            // by id.
            JalrotorContainerItem fetchedSrvItem = Con.ServerConnection.ContainerHandler.GetContainerItem(srcItem.Id);
            if (fetchedSrvItem == null)
            {
                // If the id exists in RepoWithoutChanges, the missing server item becomes a
                // deletion; otherwise it is sent as a new item.
                if (Con.RepoWithoutChanges.Exists(srcItem.IdAsString))
                {
                    DeleteFinaly(destContainer, srcItem);
                }
                else
                {
                    Add(destContainer, srcItem);
                }

                return;
            }

            // If the server time stamp is newer, issue a warning, but don't change
            if (fetchedSrvItem.TimeStamp > srcItem.LastOfflineChangeTime.Value)
            {
                PsrTrace.ReportMessage(Con.ServerConnection.Connection.DatabaseName,
                    $"Warning: Item <{srcItem.Id}> of container <{destContainer.Id}> was changed offline, but is newer on server. History not yet implemented",
                    EscalationLevels.NormalMessage, PsrTraceCategories.TracingNotForwardedAndNotStoredInDb);

                // Only the newer server version is kept, so the offline edits are dropped. It adds
                // the srvItem parameter, not fetchedSrvItem.
                destContainer.Items.Add(srvItem);
            }
            else
            {
                // Add marks the converted item Added with an empty ContainerId, so both are
                // overwritten to turn it into an update of the existing item.
                JalrotorContainerItem item = this.Add(destContainer, srcItem);
                item.ContainerId = destContainer.Id;
                item.EntityState = JalrotorEntityState.Modified;
            }
        }
    }
}
