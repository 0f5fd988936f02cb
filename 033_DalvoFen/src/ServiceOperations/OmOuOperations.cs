/*
 * Forwards organisation-unit requests for users, groups, images and structure to an
 * OmOrganisationManager built from the connection. Reads of a single user or group by id, and the
 * unit list, use the manager's generic right-checked reads. Username lookup, the user list and the
 * structure use dedicated manager methods. GetOrganisationUnit combines the two id reads to find a
 * unit whose kind is not known in advance.
 */
using WelroDex;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.DataObjects;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DalvoFen.ServiceOperations;

public class OmOuOperations
{
    private readonly OmOrganisationManager _ouManager;

    public OmOuOperations(OmConnection connection)
    {
        _ouManager = new OmOrganisationManager(connection);
    }

    public void DeleteOrganisationUnitImage(Guid id)
    {
        _ouManager.DeleteOrganisationUnitImage(id);
    }

    public OmOrganisationUnitUser GetOrganisationUnitUser(Guid userId)
    {
        return _ouManager.GetDataWithRightCheck<OmOrganisationUnitUser>(userId);
    }

    public List<OmOrganisationUnit> GetOrganisationUnitList(ListFilter filter)
    {
        // ToList copies the manager's sequence into a new list.
        return _ouManager.GetDataListWithRightCheck<OmOrganisationUnit>(filter, FilterOptionName.OrganisationUnitFilter).ToList();
    }

    public OmOrganisationUnitUser GetOrganisationUnitUser(string username)
    {
        return _ouManager.GetOrganisationUnitUser(username);
    }

    public OmOrganisationUnitGroup GetOrganisationUnitGroup(Guid groupId)
    {
        return _ouManager.GetDataWithRightCheck<OmOrganisationUnitGroup>(groupId);
    }

    public Stream GetOrganisationUnitImage(Guid id)
    {
        return _ouManager.GetOrganisationUnitImage(id);
    }

    public IEnumerable<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter)
    {
        return _ouManager.GetOrganisationUnitStructure(listFilter);
    }

    public OmOrganisationUnit GetOrganisationUnit(Guid orgaId)
    {
       // Tries the id as a user first. If that yields null, ??= falls back to a group read, so an
       // id that matches neither returns null. An id that is not a user costs a second read.
       OmOrganisationUnit account = GetOrganisationUnitUser(orgaId);

       account ??= GetOrganisationUnitGroup(orgaId);

        return account;
    }

    public void UpdateOrganisationUnitImage(Guid id, string fileName)
    {
        _ouManager.UpdateOrganisationUnitImage(id, fileName);
    }

    public List<OmOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter)
    {
        return _ouManager.GetOrganisationUnitUserList(filter).ToList();
    }
}
