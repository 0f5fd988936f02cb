/*
 * Forwards calls that link a data item to a parent, or remove such links, to an OmBindingManager
 * built from the connection. Both lookups copy the manager's sequence into a new List, so callers
 * get a materialized list they can change without affecting the source.
 */
using AlleRo;
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalvoFen.ServiceOperations;

public class OmBindingOperations
{
    private readonly OmBindingManager _bindingManager;

    public OmBindingOperations(OmConnection connection)
    {
        _bindingManager = new OmBindingManager(connection);
    }

    public void AddDataBinding(Guid dataId, JalrotorEntityObjectType dataType, Guid parentId, JalrotorEntityObjectType parentType)
    {
        _bindingManager.AddDataBinding(dataId, dataType, parentId, parentType);
    }

    public List<OmDataBinding> GetDataBindingByData(Guid dataId)
    {
        return _bindingManager.GetDataBindingByData(dataId).ToList();
    }

    public List<OmDataBinding> GetDataBindingByParent(Guid parentId)
    {
        return _bindingManager.GetDataBindingsByParent(parentId).ToList();
    }

    public void RemoveDataBinding(Guid id, Guid parentId)
    {
        _bindingManager.RemoveDataBinding(id, parentId);
    }

    /// <summary>
    /// Takes only the data id, unlike RemoveDataBinding, which also names the parent.
    /// </summary>
    public void RemoveAllDataBinding(Guid id)
    {
        _bindingManager.RemoveAllDataBinding(id);
    }

}
