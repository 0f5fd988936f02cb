/*
 * Front for container work: creating, cloning, listing, counting, updating and deleting containers
 * and their items, plus file streams and browser SSO data. Each method forwards to one
 * OmContainerManager built from the connection. Only fixed defaults are added here, and one read
 * goes through the manager's generic right-checked path instead of a container-specific method.
 */
using ElnoTra;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;
using System.IO;

namespace DalvoFen.ServiceOperations;

public class OmContainerOperations
{
    private readonly OmContainerManager _containerManager;

    public OmContainerOperations(OmConnection connection)
    {
        _containerManager = new OmContainerManager(connection);
    }

    /// <summary>
    /// reloadContainer defaults to true and is forwarded as given; parentOrganisationUnitId may be
    /// null and is passed on unchanged.
    /// </summary>
    public OmContainer AddContainer(OmContainer container, Guid? parentOrganisationUnitId, bool reloadContainer = true)
    {
        return _containerManager.AddContainer(container, parentOrganisationUnitId, reloadContainer);
    }

    public OmContainer CloneContainer(Guid baseContainerId)
    {
        return _containerManager.CloneContainer(baseContainerId);
    }

    public OmContainer InitContainer(OmContainerBase.OmContainerType type)
    {
        return _containerManager.InitContainer(type);
    }

    public OmContainerItem InitContainerItem(OmContainerItem.OmContainerItemType type)
    {
        return _containerManager.InitContainerItem(type);
    }

    public List<OmContainer> GetContainerList(OmContainerBase.OmContainerType containerType, ContainerListFilter filter)
    {
        return _containerManager.GetContainerList(containerType, filter);
    }

    public int GetContainerCount(OmContainerBase.OmContainerType containerType, ContainerListFilter filter)
    {
        return _containerManager.GetContainerCount(containerType, filter);
    }

    public List<OmContainerItem> GetContainerItems(OmContainerBase.OmContainerType containerType, ContainerListFilter filter)
    {
        return _containerManager.GetContainerItems(containerType, filter);
    }

    /// <summary>
    /// Always passes true as the manager's second argument; this class offers no way to pass false.
    /// </summary>
    public OmContainer UpdateContainer(OmContainer container)
    {
        return _containerManager.UpdateContainer(container, true);
    }

    public void UpdateContainerFileHandle(OmContainer container, string fileHandle)
    {
        _containerManager.UpdateContainerFileHandle(container, fileHandle);
    }

    public OmContainer GetContainer(Guid containerId)
    {
        return _containerManager.GetContainer(containerId);
    }

    public void DeleteContainer(OmContainer container)
    {
        _containerManager.DeleteContainer(container);
    }

    /// <summary>
    /// Unlike GetContainerItem below, this uses a dedicated manager method that also receives the
    /// reason text.
    /// </summary>
    public OmContainerItem GetContainerItemWithSecretValue(Guid itemId, string reason = "")
    {
        return _containerManager.GetContainerItemWithSecretValue(itemId, reason);
    }

    public OmContainerItem GetContainerItem(Guid itemId)
    {
        // Reads the item through the generic GetDataWithRightCheck<T> rather than the secret-value
        // path above.
        return _containerManager.GetDataWithRightCheck<OmContainerItem>(itemId);
    }

    public ContainerListFilter GetContainerListFilter(OmContainerBase.OmContainerType containerType, bool defaultFilter)
    {
        return _containerManager.GetContainerListFilter(containerType, defaultFilter);
    }

    /// <summary>
    /// The manager's Stream is returned directly; nothing here wraps or closes it.
    /// </summary>
    public Stream GetContainerFile(Guid containerId)
    {
        return _containerManager.GetContainerFile(containerId);
    }

    public List<ContainerBrowserSsoData> GetContainerBrowserSsoList()
    {
        return _containerManager.GetContainerBrowserSsoList();
    }
}
