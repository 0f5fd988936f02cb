/*
 * Forwards role queries to an OmRoleManager built from the connection. The filtered role list is
 * copied into a new List, while the current user's roles come back as the manager's own IList.
 */
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.Manager;
using System.Collections.Generic;
using System.Linq;

namespace DalvoFen.ServiceOperations;

public class OmRoleOperations
{
    private readonly OmRoleManager _roleManager;

    public OmRoleOperations(OmConnection connection)
    {
        _roleManager = new OmRoleManager(connection);
    }

    public List<OmRole> GetRoleList(ListFilter filter)
    {
        return _roleManager.GetRoleList(filter).ToList();
    }

    public IList<OmRole> GetCurrendUserRoles()
    {
        return _roleManager.GetCurrendUserRoles();
    }
}
