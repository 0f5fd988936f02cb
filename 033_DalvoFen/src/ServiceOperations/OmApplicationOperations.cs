/*
 * Exposes application reads by forwarding each call to one OmApplicationManager created in the
 * constructor. Results, nulls and right filtering come from the manager unchanged.
 */
using WelroDex;
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;

namespace DalvoFen.ServiceOperations;

public class OmApplicationOperations
{
    private readonly OmApplicationManager _applicationManager;

    public OmApplicationOperations(OmConnection connection)
    {
        _applicationManager = new OmApplicationManager(connection);
    }

    /// <summary>
    /// Yields null when no application with this id is returned by the manager's list query.
    /// </summary>
    public OmApplication GetApplication(Guid id)
    {
        return _applicationManager.GetApplication(id);
    }

    public IEnumerable<OmApplication> GetApplicationList(ListFilter filter)
    {
        return _applicationManager.GetApplicationList(filter);
    }

    public List<OmApplication> GetLinkedApplications(OmApplication.OmApplicationType applicationType, AlleRo.JalrotorEntityObjectType linkedWithType)
    {
        return _applicationManager.GetLinkedApplications(applicationType, linkedWithType);
    }

}
