/*
 * Forwards policy create, update and delete to an OmPolicyManager built from the connection.
 * Single and full reads use the manager's generic GetData<T> and GetAll<T> with OmPolicy rather
 * than policy-specific methods.
 */
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;

namespace DalvoFen.ServiceOperations;

public class OmPolicyOperations
{
    private readonly OmPolicyManager _policyManager;

    public OmPolicyOperations(OmConnection connection)
    {
        _policyManager = new OmPolicyManager(connection);
    }



    public OmPolicy AddPolicy(OmPolicy policy)
    {
        return _policyManager.AddPolicy(policy);
    }

    public void UpdatePolicy(OmPolicy policy)
    {
        _policyManager.UpdatePolicy(policy);
    }

    public void DeletePolicy(OmPolicy policy)
    {
        _policyManager.DeletePolicy(policy);
    }

    public OmPolicy GetPolicy(Guid policyId)
    {
        return _policyManager.GetData<OmPolicy>(policyId);
    }

    public IList<OmPolicy> GetPolicies()
    {
        return _policyManager.GetAll<OmPolicy>();
    }

}
