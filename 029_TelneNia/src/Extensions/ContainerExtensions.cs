/*
 * Extension methods on OmContainer for detecting edits, copying, reading a value for the clipboard
 * and classifying document containers. HasChanged compares a before and an after snapshot. It uses
 * Compare for the container fields and the item-level Compare for each item, and it marks every
 * item of the after container with an entity state as it goes. CopyContainer builds a new
 * container whose items are rebuilt through CopyContainerItem.
 */
using JalrotorClipboardLib;
using JalrotorExceptionLib;
using JalrotorStringLib;
using TelneNia.Handler;
using ElnoTra;
using PelreTec.Structure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelneNia.Extensions
{
    public static class ContainerExtensions
    {
        /// <summary>
        /// Reports whether anything differs and, as a side effect, writes EntityState on the items
        /// of afterContainer: deleted items keep their state, new ones become Added, unchanged ones
        /// Unchanged and edited ones Modified. A null on either side returns false without touching
        /// any item.
        /// </summary>
        public static bool HasChanged(this OmContainer beforeContainer, OmContainer afterContainer)
        {
            if (beforeContainer == null || afterContainer == null)
                return false;

            //Pruefun auf geänderte Base-Daten (nicht Containeritems)
            bool hasChanged = !beforeContainer.Compare(afterContainer);

            // Without an item list, only the container-level result counts.
            if (afterContainer.Items == null) return hasChanged;

            //Prüfung mobile Items
            foreach(var item in afterContainer.Items)
            {
                // An item deleted by state or by the offline flag always counts as a change, and
                // its state is left as it is.
                if(item.EntityState == OmEntityWithStringId.EntityStates.Deleted ||
                    item.DeletedInOfflineMode)
                { 
                    //Wurde gelöscht
                    hasChanged = true;
                }
                else if(beforeContainer.Items == null || item.Id == Guid.Empty)
                {
                    // An empty Id means the item has never been saved, and with no before list
                    // nothing can be matched, so both cases count as additions.
                    item.EntityState = OmEntityWithStringId.EntityStates.Added;
                    hasChanged = true;
                    //Wurde neu angelegt
                }
                else
                {
                    // Items are paired by Id. For example, an item whose Id is missing from the
                    // before list is treated as new.
                    var oldItem = beforeContainer.Items.FirstOrDefault(i => i.Id.Equals(item.Id));
                    if (oldItem == null)
                    {
                        item.EntityState = OmEntityWithStringId.EntityStates.Added;
                        //Wurde neu angelegt
                        hasChanged = true;
                    }
                    else if (item.Compare(oldItem))
                    {
                        //Item unverändert
                        item.EntityState = OmEntityWithStringId.EntityStates.Unchanged;
                    }
                    else
                    {
                        // Geändertes Item
                        item.EntityState = OmEntityWithStringId.EntityStates.Modified;
                        // One modified item is enough, but the loop continues so that the
                        // remaining items also get their state set.
                        hasChanged = true;
                    }
                }
            }

            return hasChanged;
        }

        /// <summary>
        /// Copies the text value of the first item of the given type. Nothing happens when the
        /// container has no items or none of that type.
        /// </summary>
        public static void CopyToClipboard(this OmContainer container, OmContainerItem.OmContainerItemType type, OmSessionId sessionId)
        {
            if (container?.Items == null || container.Items.Count == 0)
                return;

            var item = container.Items.FirstOrDefault(i => i.ContainerItemType == type);
            if (item == null)
                return;

            // This session option decides whether the copy is kept out of the Windows clipboard
            // history.
            var isPrivateMode = HandlerManager.GetSession(sessionId).OptionHandler.GetBoolOption("BypassWindowsClipboardHistory");
            ClipboardHelper.CopyToClipboard(item.GetValueAsString(), isPrivateMode);
        }

        /// <summary>
        /// Compares only the name, info config, base container id and data tags, without items. The
        /// != checks use reference equality unless those types overload the operator; data tags
        /// are compared by their tag ids. Neither argument may be null.
        /// </summary>
        public static bool Compare(this OmContainer container, OmContainer containerToCompare)
        {
            if (container.Name != containerToCompare.Name)
                return false;

            if(container.ContainerInfoConfig !=containerToCompare.ContainerInfoConfig)
                return false;

            if (container.BaseContainerId != containerToCompare.BaseContainerId)
                return false;

            // Passes when both references are identical, including both null. Otherwise both lists
            // must exist and list the same tag ids in the same order, so reordered tags count as a
            // difference.
            if (container.DataTags != containerToCompare.DataTags
                && (container.DataTags == null || containerToCompare.DataTags == null || !container.DataTags.Select(t => t.TagId).SequenceEqual(containerToCompare.DataTags.Select(t => t.TagId))))
                return false;
            
            return true;
        }

        /// <summary>
        /// Returns null for null input. Container members are assigned from the source, while Items
        /// is a new list filled with CopyContainerItem results, so adding or removing items on the
        /// copy does not alter the source list.
        /// </summary>
        public static OmContainer CopyContainer(this OmContainer containerToCopy)
        {
            if (containerToCopy == null)
                return null;

            var copiedContainer = new OmContainer
            {
                Id = containerToCopy.Id,
                DataRights = containerToCopy.DataRights,
                DataTags = containerToCopy.DataTags,
                Name = containerToCopy.Name,
                ValidTimeStamp = containerToCopy.ValidTimeStamp,
                TimeStamp = containerToCopy.TimeStamp,
                ContainerInfoConfig = containerToCopy.ContainerInfoConfig,
                ContainerType = containerToCopy.ContainerType,
                BaseContainerId = containerToCopy.BaseContainerId,
                ChangedOrganisationUnitId = containerToCopy.ChangedOrganisationUnitId,
                IsFavorite = containerToCopy.IsFavorite,
                Items = new List<OmContainerItem>(),
                DeletedInOfflineMode = containerToCopy.DeletedInOfflineMode,
                LastOfflineChangeTime = containerToCopy.LastOfflineChangeTime,
                BaseContainer = containerToCopy.BaseContainer,
                PublicKey = containerToCopy.PublicKey,
            };

            if (containerToCopy.Items != null)
            {
                foreach (var itemToCopy in containerToCopy.Items)
                {
                    copiedContainer.Items.Add(itemToCopy.CopyContainerItem());
                }
            }

            return copiedContainer;
        }

        /// <summary>
        /// Returns the item that represents the name of the container.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static OmContainerItem GetNameItem(this OmContainer container)
        {
            // Prefers an item named exactly "Name" and otherwise falls back to the first text
            // item. It returns null if neither exists or if the container has no item list.
            if (container?.Items == null)
                return null;

            //Nach dem Namensitem suchen
            OmContainerItem item = container.Items.FirstOrDefault(i => i.Name.Equals("Name"));
            if (item != null)
                return item;

            item = container.Items.FirstOrDefault(i => i.ContainerItemType.Equals(OmContainerItem.OmContainerItemType.ContainerItemText));
            return item;
        }

        /// <summary>
        /// True only for a document container that has a DocumentPath but no DocumentDataId, so a
        /// document with only a path counts as a link while one with a stored data id does not.
        /// </summary>
        public static bool IsDocumentLink(this OmContainer container)
        {
            if (container == null || container.ContainerType != OmContainer.OmContainerType.ContainerDocument)
                return false;
            
            if(container.DocumentPath != null)
                return (!container.DocumentDataId.HasValue);

            return false;
        }
    }
}
