/*
 * Forwards tag and favorite calls to an OmTagManager built from the connection and fills in fixed
 * values callers cannot set. AddOrUpdateTag always passes false before the color, and the add-tag,
 * remove-tag and add-favorite calls pass null as their last argument.
 */
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;

namespace DalvoFen.ServiceOperations;

public class OmTagOperations
{
    private readonly OmTagManager _tagManager;
    public OmTagOperations(OmConnection connection)
    {
        _tagManager = new OmTagManager(connection);
    }

    /// <summary>
    /// color is nullable, and null is forwarded unchanged.
    /// </summary>
    public OmTag AddOrUpdateTag(string name, string description, int? color)
    {
        return _tagManager.AddOrUpdateTag(name, description, false, color);
    }


    public void UpdateTag(OmTag tag)
    {
        _tagManager.UpdateTag(tag);
    }

    public void DeleteTag(string name)
    {
        _tagManager.DeleteTag(name);
    }

    public List<OmTag> GetTagList()
    {
        return _tagManager.GetTags();
    }

    public void AddDataTag(Guid tagId, Guid dataId)
    {
            _tagManager.AddDataTag(tagId, dataId, null);
    }

    public void RemoveDataTag(Guid tagId, Guid dataId)
    {
        _tagManager.RemoveDataTag(tagId, dataId, null);
    }

    public void AddDataFavorite(Guid dataId)
    {
            _tagManager.AddDataFavorite(dataId, null);
    }

    public void RemoveDataFavorite(Guid dataId)
    {
        // Unlike AddDataFavorite, the manager's remove call takes only the data id.
        _tagManager.RemoveDataFavorite(dataId);
    }

}
