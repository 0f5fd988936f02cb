/*
 * Forwards option reads, updates and deletes to an OmOptionManager built from the connection. Two
 * kinds of option are handled: named options tied to a data entity or an optional data id and
 * grouped by OmOptionGroup, and collection options addressed by a name plus a collection string.
 */
using WelroDex;
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;

namespace DalvoFen.ServiceOperations;

public class OmOptionOperations
{
    private readonly OmOptionManager _optionManager;

    public OmOptionOperations(OmConnection connection)
    {
        _optionManager = new OmOptionManager(connection);
    }

    public void DeleteCollectionOption(string name, string collection, Guid? dataId)
    {
        _optionManager.DeleteCollectionOption(name, collection, dataId);
    }

    public void DeleteDataOptions(List<OmOptionGroup> groups, Guid dataId)
    {
        _optionManager.DeleteDataOptions(groups, dataId);
    }

    public void DeleteOption(string name, Guid? dataId)
    {
        _optionManager.DeleteOption(name, dataId);
    }

    public OmOptionString GetCollectionOption(string name, string collection)
    {
        return _optionManager.GetCollectionOption(name, collection);
    }

    public List<string> GetCollectionOptionList(string collection)
    {
        return _optionManager.GetCollectionOptionList(collection);
    }

    public OmOption GetOption(string name, OmDataEntity data)
    {
        return _optionManager.GetOption(name, data);
    }

    public List<OmOption> GetOptions(List<OmOptionGroup> groups, OmDataEntity data)
    {
        return _optionManager.GetOptions(groups, data);
    }

    public void UpdateCollectionOption(string name, string collection, string value, Guid? dataId)
    {
        _optionManager.UpdateCollectionOption(name, collection, value, dataId);
    }

    /// <summary>
    /// Because value is dynamic, the call to the manager is bound at run time. T must derive from
    /// OmOption and is passed through unchanged.
    /// </summary>
    public void UpdateOption<T>(string name, string category, OmOptionGroup group, dynamic value, Guid? dataId) where T : OmOption
    {
        _optionManager.UpdateOption<T>(name, category, group, value, dataId);
    }
}
