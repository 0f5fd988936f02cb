using System;
using System.Collections.Generic;
using DalvoFen;
using DalvoFen.DataObjects;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace TelneNia.Handler
{
    /// <summary>
    /// Forwards container operations to the local database.
    /// </summary>
    internal class ContainerHandler : HandlerBase
    {
        public ContainerHandler(OmSessionId sessionId, OmConnection connection) : base(sessionId, connection)
        {
        }

        public OmContainer AddContainer(OmContainer container, Guid? parentOrganisationUnitId, bool reloadContainer = true)
        {
            return Connection.ContainerOperations.AddContainer(container, parentOrganisationUnitId, reloadContainer);
        }

        public OmContainer UpdateContainer(OmContainer container)
        {
            return Connection.ContainerOperations.UpdateContainer(container);
        }

        public OmContainer GetContainer(Guid containerId)
        {
            return Connection.ContainerOperations.GetContainer(containerId);
        }

        public List<OmContainer> GetContainerList(OmContainerBase.OmContainerType containerType, ContainerListFilter filter)
        {
            return Connection.ContainerOperations.GetContainerList(containerType, filter);
        }

        public OmContainerItem InitContainerItem(OmContainerItem.OmContainerItemType type)
        {
            return Connection.ContainerOperations.InitContainerItem(type);
        }

        public OmContainerItem GetContainerItemWithSecretValue(Guid itemId, string reason = "")
        {
            return Connection.ContainerOperations.GetContainerItemWithSecretValue(itemId, reason);
        }

        public List<ContainerBrowserSsoData> GetContainerBrowserSsoList()
        {
            return Connection.ContainerOperations.GetContainerBrowserSsoList();
        }
    }
}
