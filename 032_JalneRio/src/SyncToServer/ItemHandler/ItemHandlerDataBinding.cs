/*
 * Sends offline changes to data bindings, which link a data item to a parent item, to the server
 * during sync. Add, Delete and Edit all lead to one check. It compares the pre-change snapshot
 * (RepoWithoutChanges), the current offline repository (Repo) and the server. It then adds or
 * removes the binding on the server and marks the item synced. Add first drops bindings whose
 * parent is the current user when private data is not allowed.
 */
using ElnoTra;
using PelreTec.Structure;
using QuaveVia.PsrService;

namespace JalneRio.SyncToServer.ItemHandler
{
    #region Using Directives


    using JalneRio.DataConversion;
    #endregion

    internal class ItemHandlerDataBinding : ItemHandlerBase<OmDataBinding>
    {
        private bool _userRightOptionCanUsePrivateData;

        public ItemHandlerDataBinding(ConnectionHelper<OmDataBinding> con, SyncedItemInfo syncItemInfo)
            : base(con, syncItemInfo)
        {
            // Read once per handler instance, so an option change during a running sync is not
            // seen by this handler.
            _userRightOptionCanUsePrivateData = con.ServerConnection.OptionHandler.GetBoolOption("UserRightOptionCanUsePrivateData");
        }

        /// <summary>
        /// Items in both the snapshot and Repo fall through with no server call and are not marked
        /// synced. Items in neither and absent on the server are also left unmarked.
        /// </summary>
        private void CheckUpdate(OmDataBinding item)
        {
            if (Con.RepoWithoutChanges.Exists(item.IdAsString))
            {
                if (!Con.Repo.Exists(item.IdAsString))
                {
                    // Online create, offline delete
                    Con.ServerConnection.DataBindingHandler.RemoveDataBinding(item.DataId, item.ParentDataId);
                    MarkItemSynced(Con.OfflineDb, item);
                }
            }
            else
            {
                // If the server already has the binding, it is only marked synced, so a second add
                // is never sent.
                if (Con.ServerConnection.DataBindingHandler.BindingExists(item.DataId, item.ParentDataId))
                {
                    // Online and offline create
                    MarkItemSynced(Con.OfflineDb, item);
                }
                else
                {
                    if (Con.Repo.Exists(item.IdAsString))
                    {
                        // Offline create
                        Con.ServerConnection.DataBindingHandler.AddDataBinding(item.DataId, item.DataType, item.ParentDataId, item.ParentDataType);
                        MarkItemSynced(Con.OfflineDb, item);
                    }
                    // else: Online and offline delete, nothin to do
                }
            }
        }

        protected override void Add(OmDataBinding item)
        {
            // Returning here skips MarkItemSynced, so the refused binding stays unsynced offline.
            if (!_userRightOptionCanUsePrivateData
                && item.ParentDataId == Con.ServerConnection.Connection.CurrentUserId)
            {
                // we don't have the right to add private nodes and someone is trying to share a private node
                return;
            }

            CheckUpdate(item);
        }

        protected override void Delete(OmDataBinding item)
        {
            CheckUpdate(item);
        }

        protected override void Edit(OmDataBinding item)
        {
            CheckUpdate(item);
        }
    }
}
