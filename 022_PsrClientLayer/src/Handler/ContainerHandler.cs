using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TorsaRo;
using JalrotorStringLib;
using PsrClientLayer.Extensions;
using AlleLio;
using Language = AlleLio.Language;
using QuaveVia.PsrService;
using JalrotorException = JalrotorExceptionLib.JalrotorException;
using JalrotorExceptionCode = JalrotorExceptionLib.JalrotorExceptionCode;
using JalrotorExceptionPlausibility = JalrotorExceptionLib.JalrotorExceptionPlausibility;
using PsrBehaviours = QuaveVia.PsrService.PsrBehaviours;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Handler to create, update, duplicate and delete containers
    /// </summary>
    internal class ContainerHandler : HandlerBase
    {
        /// <summary>
        /// constructor initializes the session context
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="connection">valid connection</param>
        public ContainerHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection) : base(sessionId, connection)
        {
        }
        public JalrotorCredentialCheck GetCredentialCheck(Guid containerId) =>
            Connection.ContainerOperations.GetCredentialCheck(containerId);
        /// <summary>
        /// Add new container to DB
        /// </summary>
        /// <param name="container">container to add</param>
        /// <param name="parentOrganisationUnitId">parent job position of the new container</param>
        /// <param name="reloadContainer">whether after the insert the added container should be reloaded</param>
        /// <param name="resetTimeStamp">whether the container ValidTimeStamp should be reset</param>
        /// <returns>the added container</returns>
        public JalrotorContainer AddContainer(JalrotorContainer container, Guid? parentOrganisationUnitId = null, bool reloadContainer = true, bool resetTimeStamp = true)
        {
            var result = Connection.ContainerOperations.AddContainer(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp);
            var session = HandlerManager.GetSession(SessionId);
            // The session may be missing, so the null-conditional check skips queuing rather than
            // throwing.
            if (session?.OfflineModeHandler.IsOfflineModeSyncEnabled == true)
                session.OfflineModeHandler.QueueOfflineModeSync();
            return result;
        }

        public JalrotorContainer AddContainerV2(JalrotorContainer container, Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions, bool removeValueMemo = false)
        {
            var result = Connection.ContainerOperations.AddContainerV2(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo);
            var session = HandlerManager.GetSession(SessionId);
            if (session?.OfflineModeHandler.IsOfflineModeSyncEnabled == true)
                session.OfflineModeHandler.QueueOfflineModeSync();
            return result;
        }

        public JalrotorContainer DuplicatePassword(JalrotorContainer password, DuplicatePasswordOptions options)
        {
            var result =  Connection.ContainerOperations.DuplicatePassword(password, options);
            var session = HandlerManager.GetSession(SessionId);
            if (session?.OfflineModeHandler.IsOfflineModeSyncEnabled == true)
                session.OfflineModeHandler.QueueOfflineModeSync();
            return result;
        }

        public void ValidatePasswordDuplicatePossible(Guid id) =>
            Connection.ContainerOperations.ValidatePasswordDuplicatePossible(id);

        /// <summary>
        /// Converts an existing container into a formular container.
        /// All items are copied into newly initialized items of the new container
        /// </summary>
        /// <param name="container">container to convert</param>
        /// <returns>the converted container</returns>
        public JalrotorContainer InitializeFormularContainerAndItems(JalrotorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // The new container comes from the service with a fresh Id. Items then point at
            // result.Id, not at the source container.
            var result = InitContainer(JalrotorContainerType.ContainerFormular);

            result.Name = container.Name;
            result.DataRights = container.DataRights;
            result.DataTags = container.DataTags;
            result.Description = container.Description;
            result.HasTrigger = container.HasTrigger;
            result.HasTriggerAlert = container.HasTriggerAlert;
            result.ValidTimeStamp = container.ValidTimeStamp;
            result.Info = container.Info;
            result.IsFavorite = container.IsFavorite;

            result.Items = new List<JalrotorContainerItem>();

            if (container.Items != null)
            {
                for (var p = 0; p < container.Items.Count; p++)
                {
                    var sItem = container.Items[p];
                    // Each item is initialised by the service with its own type. The copied fields
                    // are reference assignments, so lists such as DataRights and ListItems are
                    // shared with the source.
                    var dstItem = InitContainerItem(sItem.ContainerItemType);

                    dstItem.ContainerId = result.Id;
                    dstItem.Container = result;

                    dstItem.AllowOnlyGeneratedPasswords = sItem.AllowOnlyGeneratedPasswords;
                    dstItem.AllowedChars = sItem.AllowedChars;
                    dstItem.ChangedOrganisationUnit = sItem.ChangedOrganisationUnit;
                    dstItem.ChangedOrganisationUnitId = sItem.ChangedOrganisationUnitId;
                    dstItem.ChildDataBindings = sItem.ChildDataBindings;
                    dstItem.ContainerItemDescHighlightType = sItem.ContainerItemDescHighlightType;
                    dstItem.DataRights = sItem.DataRights;
                    dstItem.DataStates = sItem.DataStates;
                    dstItem.DataTags = sItem.DataTags;
                    dstItem.Description = sItem.Description;
                    dstItem.ExtensionData = sItem.ExtensionData;
                    dstItem.HasTrigger = sItem.HasTrigger;
                    dstItem.HasTriggerAlert = sItem.HasTriggerAlert;
                    dstItem.IsFavorite = sItem.IsFavorite;
                    dstItem.Mandatory = sItem.Mandatory;
                    dstItem.MaxLength = sItem.MaxLength;
                    dstItem.MinLength = sItem.MinLength;
                    dstItem.Name = sItem.Name;
                    dstItem.ParentDataBindings = sItem.ParentDataBindings;
                    // Position is rebuilt from the list index, so gaps or duplicates in the source
                    // positions become 0..n-1.
                    dstItem.Position = p;
                    dstItem.PublicKey = sItem.PublicKey;
                    dstItem.Quality = sItem.Quality;
                    dstItem.Regex = sItem.Regex;
                    dstItem.SecretValueRequiredReason = sItem.SecretValueRequiredReason;
                    dstItem.ValidTimeStamp = sItem.ValidTimeStamp;
                    dstItem.Value = sItem.Value;
                    dstItem.ValueBool = sItem.ValueBool;
                    dstItem.ValueDate = sItem.ValueDate;
                    dstItem.ValueDecimal = sItem.ValueDecimal;
                    dstItem.ValueHash = sItem.ValueHash;
                    dstItem.ValueInt = sItem.ValueInt;
                    dstItem.ListItems = sItem.ListItems;
                    dstItem.PolicyId = sItem.PolicyId;
                    dstItem.Policy = sItem.Policy;
                    dstItem.ValueDateUtc = sItem.ValueDateUtc;
                    dstItem.ValidTimeStampUtc = sItem.ValidTimeStampUtc;
                    dstItem.LogbookEntries = sItem.LogbookEntries;
                    dstItem.NoPermission = sItem.NoPermission;
                    dstItem.CheckPolicy = sItem.CheckPolicy;
                    result.Items.Add(dstItem);
                }
            }

            return result;
        }

        /// <summary>
        /// clone the provided container
        /// </summary>
        /// <param name="baseContainerId">the id of the conatiner to clone</param>
        /// <returns>the new container</returns>
        public JalrotorContainer CloneContainer(Guid baseContainerId) =>
            Connection.ContainerOperations.CloneContainer(baseContainerId);

        public JalrotorContainer InitContainer(JalrotorContainerType type) =>
            Connection.ContainerOperations.InitContainer(type);

        public JalrotorContainerItem InitContainerItem(JalrotorContainerItemType type) =>
            Connection.ContainerOperations.InitContainerItem(type);

        /// <summary>
        /// Gets all containers from the DB
        /// </summary>
        /// <param name="containerType"> type of listed containers (type of JalrotorContainerType)</param>
        /// <param name="filter">Filter criteria</param>
        /// <param name="behaviours">wcf behaviours</param>
        /// <returns>List of containers. null if nothing has been found</returns>
        public List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter, PsrBehaviours behaviours = null) =>
            Connection.ContainerOperations.GetContainerList(containerType, filter, behaviours);

        /// <summary>
        /// Gets all containers from the DB
        /// </summary>
        /// <param name="containerType"> type of listed containers (type of JalrotorContainerType)</param>
        /// <param name="filter">Filter criteria</param>
        /// <returns>List of containers with additional parent bindings and container items without secrets, attachments and images. null if nothing has been found</returns>
        public List<JalrotorContainer> GetContainerListWithParentBindings(JalrotorContainerType containerType, ContainerListFilter filter) =>
            Connection.ContainerOperations.GetContainerListWithParentBindings(containerType, filter);

        /// <summary>
        /// Gets container count from the DB
        /// </summary>
        /// <param name="containerType"> type of listed containers (type of JalrotorContainerType)</param>
        /// <param name="filter">Filter criteria</param>
        /// <returns>Count of containers</returns>
        public int GetContainerCount(JalrotorContainerType containerType, ContainerListFilter filter) =>
            Connection.ContainerOperations.GetContainerCount(containerType, filter);

        /// <summary>
        /// Delete a container in the DB
        /// </summary>
        /// <param name="container"> container to delete</param>
        public void DeleteContainer(JalrotorContainer container) =>
            Connection.ContainerOperations.DeleteContainer(container);

        /// <summary>
        /// Save changes of an container.
        /// </summary>
        /// <param name="container">container to be updated</param>
        /// <param name="resetTimeStamp">whether the container ValidTimeStamp should be reset</param>
        /// <param name="behaviours">wcf behaviours</param>
        public JalrotorContainer UpdateContainer(JalrotorContainer container, bool resetTimeStamp = true, PsrBehaviours behaviours = null)
        {
            var result = Connection.ContainerOperations.UpdateContainer(container, resetTimeStamp, behaviours);
            var session = HandlerManager.GetSession(SessionId);
            // Unlike the add methods, this assumes the session exists and throws
            // NullReferenceException when it does not.
            if (session.OfflineModeHandler.IsOfflineModeSyncEnabled)
                session.OfflineModeHandler.QueueOfflineModeSync();
            return result;
        }

        public void UpdateContainerFileHandle(JalrotorContainer container, Guid fileHandle) => 
            Connection.ContainerOperations.UpdateContainerFileHandle(container, fileHandle);

        /// <summary>
        /// Get requested container
        /// </summary>
        /// <param name="containerId">container id</param>
        /// <param name="behaviours">wcf behaviours</param>
        /// <returns>found container with all attended data. If not found, null is returned</returns>
        public JalrotorContainer GetContainer(Guid containerId, PsrBehaviours behaviours = null) =>
            Connection.ContainerOperations.GetContainer(containerId, behaviours);

        /// <summary>
        /// Duplicate a container without duplicating the rights on them
        /// that are available to the current user
        /// </summary>
        /// <param name="containerId">the id of the container to duplicate</param>
        /// <returns></returns>
        public JalrotorContainer DuplicateContainer(Guid containerId)
        {
            // Refuses up front, before any read or write, so a password tied to a password reset
            // never gets a copy and nothing is created.
            if (Connection.PasswordResetOperations.GetPasswordResetsForConnectedPassword(containerId).Count > 0)
                throw new JalrotorExceptionPlausibility("Passwords with Password Reset must not be duplicated!", JalrotorExceptionCode.ID_CLIENT_PASSWORD_RESET_DUPLICATE);
            
            var container = Connection.ContainerOperations.GetContainer(containerId);
            if (container == null)
                return null;

            // The list is lazy, so the binding query runs only when FirstOrDefault is called
            // below. Only organisation unit and group parents count. With none, the parent id
            // passed on is null.
            var parentOrganisationUnitIds = Connection.BindingOperations.GetDataBindingByData(containerId)
                .Where(b => b.ParentDataType == AlleRo.JalrotorEntityObjectType.EntityObjectTypeUser ||
                        b.ParentDataType == AlleRo.JalrotorEntityObjectType.EntityObjectTypeGroup)
                .Select(b => b.ParentDataId);

            var items = new List<Tuple<string, byte[]>>();
            // Save the secrets of the items
            if (container.ContainerType == JalrotorContainerType.ContainerPassword)
            {
                foreach (var item in container.Items.Where(i => i.IsEncrypted()))
                {
                    // A null decrypt result becomes an empty string, so every encrypted item
                    // yields an entry in items, keyed by item name.
                    var val = item.Decrypt(SessionId, Language.PasswordListViewResource.PasswordCopy) ?? "";
                    // Clearing PublicKey before the item goes to AddContainer means the clone is
                    // not sent the original's key.
                    item.PublicKey = null;
                    using (var handler = new GenericRightHandler(SessionId, Connection, item))
                    {
                        byte[] bDecValue = null;
                        // The plain value is first run through the item's right handler, and that
                        // output is then encrypted with the current user's public key, so the
                        // clone's secret becomes readable for this user.
                        handler.EncryptItemValue(JalrotorStringFunc.GetBytes(val), ref bDecValue);
                        var encrypted = JalrotorEncryption.EncryptWithPublicKey(Connection.CurrentUser.PublicKey, bDecValue);

                        // Secrets are matched back to the clone by item name only. If two
                        // encrypted items share a name, both clone items get the first stored
                        // secret.
                        items.Add(new Tuple<string, byte[]>(item.Name, encrypted));
                    }
                }
            }

            switch (container.ContainerType)
            {
                case JalrotorContainerType.ContainerFormular:
                    var d = container;
                    // Name += returns the new string, so assigning it again appends the copy
                    // suffix exactly once. d is the same object as container, so the original
                    // instance is changed in memory.
                    d.Name = d.Name += Language.PasswordListViewResource.Copy;
                    break;

                case JalrotorContainerType.ContainerPassword:
                    var def = container;
                    // For passwords the name stays as it is. The suffix goes on the first
                    // Description item by Position, and only when that item has a non-blank value.
                    var item = def.Items.Where(i => i.ContainerItemType == JalrotorContainerItemType.ContainerItemText).OrderBy(i => i.Position).FirstOrDefault();
                    if (item != null && !string.IsNullOrWhiteSpace(item.Value))
                        item.Value = $"{item.Value} {Language.PasswordListViewResource.Copy}";
                    break;

                case JalrotorContainerType.ContainerDocument:
                    var a = container;
                    a.Name = a.Name += Language.PasswordListViewResource.Copy;
                    break;

                default:
                    // Any container type other than Formular, Password and Entry aborts the copy
                    // before anything is saved.
                    throw new ArgumentOutOfRangeException();
            }

            // The modified original object is sent as the new container. The clone's identity
            // comes from the service's result, and the code from here on works only with clone.
            var clone = AddContainer(container, parentOrganisationUnitIds.FirstOrDefault());

            foreach (var item in clone.Items.Where(i => i.IsEncrypted()))
            {
                var val = items.FirstOrDefault(t => t.Item1 == item.Name);
                if (val != null)
                {
                    // The re-encrypted secret is stored as the current user's right key on the new
                    // item, which makes the copied value readable again.
                    Connection.RightOperations.UpdateLegitimateDataRightKey(item.Id, Connection.CurrentUser.Id, val.Item2);
                }
            }

            // Copy the rights from the original to the clone
            using (var rightHandler = new GenericRightHandler(SessionId, Connection, clone))
            {
                var cloneRights = Connection.RightOperations.GetLegitimateDataRights(containerId).ToList();
                foreach (var dataRight in cloneRights)
                {
                    // The original's rights are re-pointed at the clone before the right handler
                    // applies them.
                    dataRight.DataId = clone.Id;
                }
                // The current user's own right is left out here, since the earlier key update
                // already gave this user access to the clone.
                rightHandler.ChangesFromDataRight(cloneRights.Where(r => r.LegitimateId != Connection.CurrentUser.Id).ToList());
                // Inherit and Overwrite must be set before SaveRights so the saved rights replace
                // the clone's and pass on to its items.
                rightHandler.Inherit = true;
                rightHandler.Overwrite = true;
                rightHandler.SaveRights();
            }

            // Remove the current user so that the container will not be displayed in the password list
            if (HandlerManager.GetSession(SessionId).OptionHandler.GetBoolOption("RemoveCurrentUserRight", false))
            {
                HandlerManager.GetSession(SessionId).RightHandler.RemoveCurrentOrganisationUnitFromRights(clone.Id);
            }

            return clone;
        }

        /// <summary>
        /// returns the history of a container
        /// </summary>
        /// <param name="containerType">the type of the container</param>
        /// <param name="id">the id of the container</param>
        /// <returns>the content of JalrotorContainerHistory</returns>
        public IEnumerable<ContainerHistory> GetContainerHistoryList(JalrotorContainerType containerType, Guid id) =>
            Connection.ContainerOperations.GetContainerHistoryList(containerType, id);

        /// <summary>
        /// returns the history of container items of a container
        /// </summary>
        /// <param name="containerType">the type of the container</param>
        /// <param name="id">the id of the container</param>
        /// <returns>the content of ContainerItemHistory</returns>
        public IEnumerable<ContainerItemHistory> GetContainerItemsHistoryList(JalrotorContainerType containerType, Guid id) =>
            Connection.ContainerOperations.GetContainerItemsHistoryList(containerType, id);

        /// <summary>
        /// returns a container item including its secret value
        /// </summary>
        /// <param name="itemId">the id of the container item</param>
        /// <param name="reason">the reason for retrieving the secret value</param>
        /// <param name="logbookEvent">the logbook event to record</param>
        /// <returns>the container item</returns>
        public JalrotorContainerItem GetContainerItemWithSecretValue(Guid itemId, string reason = "", JalrotorLogbookEvent logbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow) =>
            Connection.ContainerOperations.GetContainerItemWithSecretValue(itemId, reason, logbookEvent);

        /// <summary>
        /// returns a container item
        /// </summary>
        /// <param name="itemId">the id of the container item</param>
        /// <returns>the container item</returns>
        public JalrotorContainerItem GetContainerItem(Guid itemId) =>
            Connection.ContainerOperations.GetContainerItem(itemId);

        public string GetContainerFile(Guid containerId)
        {
            // A new GUID file name is used for every call, so each download gets its own file in
            // the storage folder. The caller owns the returned path.
            var filePath = Path.Combine(HandlerManager.GetSession(SessionId).FileHandler.GetStorageFolder(), Guid.NewGuid().ToString());
            if (File.Exists(filePath))
                File.Delete(filePath);

            var fileStream = Connection.ContainerOperations.GetContainerFile(containerId);
            // FileMode.Create overwrites any file already at the path.
            using (var fs = new FileStream(filePath, FileMode.Create))
            {
                fileStream.CopyTo(fs);
            }

            return filePath;
        }

        /// <summary>
        /// Gets all containers from the DB for the SSO integration
        /// </summary>
        /// <returns>List of containers</returns>
        public List<ContainerBrowserSsoData> GetContainerBrowserSsoList() =>
            Connection.ContainerOperations.GetContainerBrowserSsoList(false);

        public JalrotorContainerItem CopyContainerItem(JalrotorContainerItem item)
        {
            // Id, ContainerId and TimeStamp are kept, so the result stands for the same item, not
            // a new one. Only the listed fields are copied, so values such as ValueInt or Policy
            // come back at their defaults.
            var newItem = new JalrotorContainerItem
            {
                ChildDataBindings = item.ChildDataBindings,
                ChangedOrganisationUnit = item.ChangedOrganisationUnit,
                ChangedOrganisationUnitId = item.ChangedOrganisationUnitId,
                Container = item.Container,
                ContainerId = item.ContainerId,
                ContainerItemType = item.ContainerItemType,
                DataRights = item.DataRights,
                DataStates = item.DataStates,
                ExtensionData = item.ExtensionData,
                Id = item.Id,
                Name = item.Name,
                ParentDataBindings = item.ParentDataBindings,
                Position = item.Position,
                PublicKey = item.PublicKey,
                TimeStamp = item.TimeStamp,
                Value = item.Value,
                ValueDate = item.ValueDate,

                BaseContainerItem = item.BaseContainerItem,
                BaseContainerItemId = item.BaseContainerItemId,
                
                Description = item.Description
            };

            return newItem;
        }

        /// <summary>
        /// Change the security setting of all legitimates for the provided ContainerItem.
        /// Note: Owner right will not be changed
        /// </summary>
        /// <param name="containerItem">Item to change</param>
        /// <param name="protect">If true it will be protected; if false it will be not protected</param>
        public bool ChangeContainerItemSecurityOfAllLegitimates(JalrotorContainerItem containerItem, bool protect)
        {
            if (!containerItem.IsPasswordItem())
            {
                throw new JalrotorException("The ContainerItem must be a PasswordItem.", JalrotorExceptionCode.ID_CLIENT_CONTAINER_ITEM_WRONG_TYPE);
            }
            
            // When protecting, only non-owner rights that lack ReadEncrypted are touched. When
            // unprotecting, every right is included, owners too.
            var rights = protect ? Connection.RightOperations.GetLegitimateDataRights(containerItem.Id)?.Where(r => (r.Rights & Rights.RightRead) != Rights.RightRead && !r.OwnerRight).ToList() :
                Connection.RightOperations.GetLegitimateDataRights(containerItem.Id).ToList();

            // Returns false when nothing is eligible. True does not mean that any right actually
            // changed.
            if (rights == null || rights.Count == 0)
                return false;

            foreach (var d in rights)
            {
                // Rights already in the wanted state are skipped, so no service call is made for
                // them.
                if (d.SecuredData != protect)
                {
                    Connection.RightOperations.UpdateLegitimateDataRightSecuredData(containerItem.Id, d.LegitimateId, protect);
                }
            }
            return true;
        }

        public bool CheckIfRightsAreEqual(JalrotorContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException(nameof(container));
            }

            // With zero or one encrypted item, there is nothing to compare, so the rights count as
            // equal.
            if (container.Items.Count(i => i.IsEncrypted()) <= 1)
            {
                return true;
            }

            string guidCompare = null;

            foreach (var item in container.Items.Where(i => i.IsEncrypted()))
            {
                // Rights are sorted by legitimate id, so the joined "id;rights" string does not
                // depend on the order they arrive in.
                var rights = HandlerManager.GetSession(SessionId).RightHandler.GetLegitimateDataRights(item.Id).OrderBy(x => x.LegitimateId).ToList();
                if (guidCompare == null)
                {
                    guidCompare = string.Join("|", rights.Select(x => x.LegitimateId + ";" + x.Rights));
                }
                // If one Encrypted item has deviant rights
                else if (guidCompare != string.Join("|", rights.Select(x => x.LegitimateId + ";" + x.Rights)))
                {
                    return false;
                }
            }
            return true;
        }

        public void AddParentRightsForNewContainerItems(JalrotorContainer container, List<string> newItemNames)
        {
            var containerRights = HandlerManager.GetSession(SessionId).RightHandler.GetLegitimateDataRights(container.Id);
            foreach (var name in newItemNames)
            {
                var item = container.Items.FirstOrDefault(i => i.Name == name);
                if (item != null)
                {
                    var itemRightHandler = new GenericRightHandler(SessionId, item);
                    // Each named new item gets the container's current rights as bindings. Names
                    // with no matching item are skipped, and if names repeat, only the first match
                    // is used.
                    itemRightHandler.ChangesFromDataRightBindings(containerRights.Select(f => new BindingObjects.DataRightBinding(f)).ToList());
                    itemRightHandler.SaveRights();
                }
            }
        }

        /// <summary>
        /// Get a list of all info fields for a provided container.
        /// </summary>
        /// <param name="container">Container</param>
        /// <param name="baseContainer">Optional base container of the provided container</param>
        /// <returns></returns>
        public List<JalrotorContainerInfoField> GetContainerInfoFields(JalrotorContainer container, JalrotorContainer baseContainer = null) =>
            Connection.ContainerOperations.GetContainerInfoFields(container, baseContainer);

        public Dictionary<Guid, Dictionary<Guid, string>> GetPasswordApplicationInfo(Guid? passwordId) =>
            Connection.ContainerOperations.GetPasswordApplicationInfo(passwordId);

        public List<JalrotorContainer> GetPossiblePasswordsForInfo(string name, string url, bool urlIsRegex) =>
            Connection.ContainerOperations.GetPossiblePasswordsForInfo(name, url, urlIsRegex);

        public void SetItemPosition(JalrotorContainer container)
        {
            if (container?.Items == null)
                return;

            // Positions are set to the list order, starting at 0.
            for (var i = 0; i < container.Items.Count; i++)
                container.Items[i].Position = i;
        }
    }
}
