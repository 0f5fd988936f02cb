/*
 * Exposes the PSR service's container operations as ordinary client methods. Each method puts one
 * service call, with its arguments unchanged, inside a lambda. It hands that lambda to the shared
 * Connection's PsrServiceOperation and returns the result of that call. Methods declared void pass
 * their lambda the same way and return nothing. No arguments are checked or converted here: nulls
 * and defaults reach the service as given. The class keeps no state of its own beyond the
 * connection, so any order of calls is set by the service and not by this class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class ContainerOperations
    {
        /// <summary>
        /// Set once in the constructor and used by every method in the class. No null check is
        /// made, so a null connection only shows up when a method is first called.
        /// </summary>
        private readonly Connection _connection;

        public ContainerOperations(Connection connection)
        {
            _connection = connection;
        }

        public JalrotorCredentialCheck GetCredentialCheck(Guid containerId)
        {
            return _connection.PsrServiceOperation(
                x => x.GetCredentialCheck(containerId));
        }

        /// <summary>
        /// Both flags default to true, so a caller who gives only the container and the parent id
        /// forwards true for each. A null parentOrganisationUnitId is sent to the service as is.
        /// </summary>
        public JalrotorContainer AddContainer(JalrotorContainer container, Guid? parentOrganisationUnitId, bool reloadContainer = true, bool resetTimeStamp = true)
        {
            return _connection.PsrServiceOperation(
                x => x.AddContainer(container, parentOrganisationUnitId, reloadContainer, resetTimeStamp));
        }

        public JalrotorContainer CloneContainer(Guid baseContainerId)
        {
            return _connection.PsrServiceOperation(
                x => x.CloneContainer(baseContainerId));
        }

        public JalrotorContainer InitContainer(JalrotorContainerType type)
        {
            return _connection.PsrServiceOperation(
                x => x.InitContainer(type));
        }

        public JalrotorContainerItem InitContainerItem(JalrotorContainerItemType type)
        {
            return _connection.PsrServiceOperation(
                x => x.InitContainerItem(type));
        }

        /// <summary>
        /// behaviours defaults to null and is forwarded unchanged. The service decides what a
        /// missing behaviour set means.
        /// </summary>
        public List<JalrotorContainer> GetContainerList(JalrotorContainerType containerType, ContainerListFilter filter,
            PsrBehaviours behaviours = null)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerList(containerType, filter, behaviours));
        }

        public List<JalrotorContainer> GetContainerListWithParentBindings(JalrotorContainerType containerType, ContainerListFilter filter)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerListWithParentBindings(containerType, filter));
        }

        /// <summary>
        /// Takes the same type and filter as GetContainerList but returns only a count.
        /// </summary>
        public int GetContainerCount(JalrotorContainerType containerType, ContainerListFilter filter)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerCount(containerType, filter));
        }

        public List<JalrotorContainerItem> GetContainerItems(JalrotorContainerType containerType, ContainerListFilter filter)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerItems(containerType, filter));
        }

        /// <summary>
        /// resetTimeStamp defaults to true, as in AddContainer, and behaviours defaults to null.
        /// Both are forwarded as given.
        /// </summary>
        public JalrotorContainer UpdateContainer(JalrotorContainer container, bool resetTimeStamp = true, PsrBehaviours behaviours = null)
        {
            return _connection.PsrServiceOperation(
                x => x.UpdateContainer(container, resetTimeStamp, behaviours));
        }

        /// <summary>
        /// Returns nothing to the caller: the lambda goes through the connection the same way the
        /// value-returning methods do.
        /// </summary>
        public void UpdateContainerFileHandle(JalrotorContainer container, Guid fileHandle)
        {
            _connection.PsrServiceOperation(
                x => x.UpdateContainerFileHandle(container, fileHandle));
        }

        public JalrotorContainer GetContainer(Guid containerId, PsrBehaviours behaviours = null)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainer(containerId, behaviours));
        }

        public void DeleteContainer(JalrotorContainer container)
        {
            _connection.PsrServiceOperation(
                x => x.DeleteContainer(container));
        }

        public IEnumerable<ContainerHistory> GetContainerHistoryList(JalrotorContainerType containerType, Guid id)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerHistoryList(containerType, id));
        }

        public IEnumerable<ContainerItemHistory> GetContainerItemsHistoryList(JalrotorContainerType containerType, Guid id)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerItemsHistoryList(containerType, id));
        }

        /// <summary>
        /// An empty reason and the Show event are sent when the caller gives none, so
        /// every plain call is forwarded with that event.
        /// </summary>
        public JalrotorContainerItem GetContainerItemWithSecretValue(Guid itemId, string reason = "",
            JalrotorLogbookEvent logbookEvent = JalrotorLogbookEvent.MtoLogbookEventShow)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerItemWithSecretValue(itemId,reason, logbookEvent));
        }

        public JalrotorContainerItem GetContainerItem(Guid itemId)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerItem(itemId));
        }

        public ContainerListFilter GetContainerListFilter(JalrotorContainerType containerType, bool defaultFilter)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerListFilter(containerType, defaultFilter));
        }

        /// <summary>
        /// The Stream comes straight from the service and is not disposed here, so the caller owns
        /// it and must close it.
        /// </summary>
        public Stream GetContainerFile(Guid containerId)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerFile(containerId));
        }

        /// <summary>
        /// getContainersWithoutUrl defaults to false, so a plain call forwards false.
        /// </summary>
        public List<ContainerBrowserSsoData> GetContainerBrowserSsoList(bool getContainersWithoutUrl = false)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerBrowserSsoList(getContainersWithoutUrl));
        }

        /// <summary>
        /// baseContainer is optional and is sent as null when omitted.
        /// </summary>
        public List<JalrotorContainerInfoField> GetContainerInfoFields(JalrotorContainer container, JalrotorContainer baseContainer = null)
        {
            return _connection.PsrServiceOperation(
                x => x.GetContainerInfoFields(container, baseContainer));
        }

        /// <summary>
        /// passwordId is nullable and is forwarded as given, null included.
        /// </summary>
        public Dictionary<Guid, Dictionary<Guid, string>> GetPasswordApplicationInfo(Guid? passwordId)
        {
            return _connection.PsrServiceOperation(
                x => x.GetPasswordApplicationInfo(passwordId));
        }

        /// <summary>
        /// All three arguments go to the service unchanged, and no name or URL matching is done in
        /// this class.
        /// </summary>
        public List<JalrotorContainer> GetPossiblePasswordsForInfo(string name, string url, bool urlIsRegex)
        {
            return _connection.PsrServiceOperation(
                x => x.GetPossiblePasswordsForInfo(name, url, urlIsRegex));
        }
        
        /// <summary>
        /// Unlike AddContainer, the parent id here is a non-nullable Guid and there are no optional
        /// flags. Every caller must therefore supply the parent, the inheritance options and
        /// removeValueMemo.
        /// </summary>
        public JalrotorContainer AddContainerV2(JalrotorContainer container, Guid parentOrganisationUnitId, EncryptedRightInheritanceOptions rightInheritanceOptions,  bool removeValueMemo)
        {
            return _connection.PsrServiceOperation(
                x => x.AddContainerV2(container, parentOrganisationUnitId, rightInheritanceOptions, removeValueMemo));
        }

        public JalrotorContainer DuplicatePassword(JalrotorContainer password, DuplicatePasswordOptions options)
        {
            return _connection.PsrServiceOperation(
                x => x.DuplicatePassword(password, options));
        }

        /// <summary>
        /// No value comes back to the caller, so any outcome of the check can only show through the
        /// connection call itself.
        /// </summary>
        public void ValidatePasswordDuplicatePossible(Guid id)
        {
            _connection.PsrServiceOperation(
                x => x.ValidatePasswordDuplicatePossible(id));

        }
        /// <summary>
        /// Takes no arguments and returns nothing, and the call goes through the connection like
        /// the others.
        /// </summary>
        public void ExportFomulars()
        {
            _connection.PsrServiceOperation(
                x => x.ExportFomulars());

        }
    }
}
