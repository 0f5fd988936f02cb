/*
 * Manages data rights keyed by a data id and a legitimate id, forwarding each call to an
 * OmRightManager built from the connection. Entries can be added, read and removed, and their
 * rights, key bytes, validity dates, owner flag and secured-data flag are each changed by a
 * separate call. A nullable OmRights for one data id can also be read for the current connection.
 */
using ElnoTra.FilterObjects;
using PelreTec.Structure;
using DalvoFen.Manager;
using System;
using System.Collections.Generic;

namespace DalvoFen.ServiceOperations;

public class OmRightOperations
{
    private readonly OmRightManager _rightManager;

    public OmRightOperations(OmConnection connection)
    {
        _rightManager = new OmRightManager(connection);
    }



    public void AddLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
    {
        _rightManager.AddLegitimateDataRight(dataId, legitimateId, rights);
    }

    /// <summary>
    /// rightKey is forwarded as the same array reference, not a copy, so later changes to the
    /// caller's array are visible through it.
    /// </summary>
    public void UpdateLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
    {
        _rightManager.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
    }

    public OmDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
    {
        return _rightManager.GetLegitimateDataRight(dataId, legitimateId, rights);
    }

    public IEnumerable<OmDataRight> GetLegitimateDataRights(Guid dataId)
    {
        return _rightManager.GetLegitimateDataRights(dataId);
    }

    /// <summary>
    /// Calls the manager's GetLegitimateDataRights overload that also takes the validity window;
    /// only the public name differs.
    /// </summary>
    public IEnumerable<OmDataRight> GetLegitimateDataRightsWithTemporalRights(Guid dataId, DateTime validFrom, DateTime validTo)
    {
        return _rightManager.GetLegitimateDataRights(dataId, validFrom, validTo);
    }

    public void UpdateLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
    {
        _rightManager.UpdateLegitimateDataRight(dataId, legitimateId, rights);
    }

    /// <summary>
    /// A null validFrom or validTo is passed through unchanged, and the manager decides what null
    /// means.
    /// </summary>
    public void UpdateLegitimateDataRightValidDate(Guid dataId, Guid legitimateId, DateTime? validFrom, DateTime? validTo)
    {
        _rightManager.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo);
    }

    public void UpdateLegitimateDataRightOwnerRight(Guid dataId, Guid legitimateId, bool ownerRight)
    {
        _rightManager.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight);
    }

    public void RemoveLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
    {
        _rightManager.RemoveLegitimateDataRight(dataId, legitimateId, rights);
    }

    /// <summary>
    /// Returns the manager's nullable Guid as is; allRights is forwarded without change.
    /// </summary>
    public Guid? RemoveAllLegitimateDataRights(Guid dataId, bool allRights)
    {
        return _rightManager.RemoveAllLegitimateDataRights(dataId, allRights);
    }

    public void UpdateLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
    {
        _rightManager.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, securedData);
    }

    public ListFilter GetRightListFilter()
    {
        return _rightManager.GetRightListFilter();
    }

    public OmRights? GetCurrentConnectionDataRights(Guid dataId)
    {
        return _rightManager.GetCurrentConnectionDataRights(dataId);
    }

}
