/*
 * Wraps the connection's right operations for one session, mostly as pass-throughs keyed by data
 * id, legitimate id and right kind. On top of this it works out which right applies to the current
 * session. For a single lookup, a right the user holds directly comes first, then one held through
 * any of the connection's user keys. For a given list of rights, the user's own entry is used, or
 * else the entries belonging to the user's roles. It also maps right values to localised display
 * text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElnoTra.FilterObjects;
using ElnoTra;
using PelreTec.Structure;
using AlleLio.Language;

namespace TelneNia.Handler
{
    internal class RightHandler : HandlerBase
    {
        public RightHandler(OmSessionId sessionId, DalvoFen.OmConnection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Returns only the key bytes of the matching right, or null when no such right exists.
        /// </summary>
        public byte[] GetRightKey(Guid dataId, Guid legitimateId, OmRights rights)
        {
            return Connection.RightOperations.GetLegitimateDataRight(dataId, legitimateId, rights)?.RightKey;
        }

        public void UpdateLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights right)
        {
            Connection.RightOperations.UpdateLegitimateDataRight(dataId, legitimateId, right);
        }

        public void UpdateLegitimateDataRightValidDate(Guid dataId, Guid legitimateId, DateTime? validFrom, DateTime? validTo)
        {
            Connection.RightOperations.UpdateLegitimateDataRightValidDate(dataId, legitimateId, validFrom, validTo);
        }

        public void UpdateLegitimateDataRightOwnerRight(Guid dataId, Guid legitimateId, bool ownerRight)
        {
            Connection.RightOperations.UpdateLegitimateDataRightOwnerRight(dataId, legitimateId, ownerRight);
        }

        /// <summary>
        /// The known values map to localised resource strings. Any other value falls back to its
        /// ToString text.
        /// </summary>
        public string GetRightsString(OmRights right)
        {
            switch (right)
            {
                case OmRights.RightRead:
                    return RightHandlerResource.RightRead;
                case OmRights.RightWrite:
                    return RightHandlerResource.RightWrite;
                case OmRights.RightDelete:
                    return RightHandlerResource.RightDelete;
                case OmRights.RightRight:
                    return RightHandlerResource.RightRight;
                case OmRights.RightMove:
                    return RightHandlerResource.RightMove;
                case OmRights.RightExport:
                    return RightHandlerResource.RightExport;
                case OmRights.RightPrint:
                    return RightHandlerResource.RightPrint;
                default:
                    return right.ToString();
            }
        }

        public void RemoveLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            Connection.RightOperations.RemoveLegitimateDataRight(dataId, legitimateId, rights);
        }

        public Guid? RemoveAllRights(Guid dataId, bool allRights)
        {
            return Connection.RightOperations.RemoveAllLegitimateDataRights(dataId, allRights);
        }

        public void AddLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            Connection.RightOperations.AddLegitimateDataRight(dataId, legitimateId, rights);
        }

        public void UpdateLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            Connection.RightOperations.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }

        public void UpdateLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
        {
            Connection.RightOperations.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, securedData);
        }

        public IEnumerable<OmDataRight> GetLegitimateDataRights(Guid dataId)
        {
            return Connection.RightOperations.GetLegitimateDataRights(dataId);
        }

        public IEnumerable<OmDataRight> GetLegitimateDataRightsWithTemporalRights(Guid dataId, DateTime validFrom, DateTime validTo)
        {
            return Connection.RightOperations.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo);
        }

        public OmDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, OmRights rights)
        {
            return Connection.RightOperations.GetLegitimateDataRight(dataId, legitimateId, rights);
        }

        public ListFilter GetRightListFilter()
        {
            return Connection.RightOperations.GetRightListFilter();
        }

        /// <summary>
        /// Queries the user id first. Only if that finds nothing does it try each user key id in
        /// turn, stopping at the first match. Returns null when neither the user nor any key holds
        /// the right.
        /// </summary>
        public OmDataRight GetCurrentSessionDataRight(Guid dataId, OmRights rights)
        {
            var dataRight = GetLegitimateDataRight(dataId, Connection.User.Id, rights);

            if (dataRight != null)
            {
                return dataRight;
            }

            // Each key id is a separate server query, so this makes one call per key until a match
            // is found.
            foreach (var userKey in Connection.UserKey.Keys)
            {
                dataRight = GetLegitimateDataRight(dataId, userKey.Id, rights);
                if (dataRight != null)
                {
                    break;
                }
            }

            return dataRight;
        }

        /// <summary>
        /// True only when at least one applicable right exists and every one of them is marked
        /// SecuredData. An empty set counts as not secured.
        /// </summary>
        public bool AreSecuredDataRights(IList<OmDataRight> dataRights)
        {
            var realRights = GetCurrentUserOrRoleRights(dataRights);
            return realRights.Count != 0 && realRights.All(r => r.SecuredData);
        }

        public OmRights? GetCurrentConnectionDataRights(Guid dataId)
        {
            return Connection.RightOperations.GetCurrentConnectionDataRights(dataId);
        }

        /// <summary>
        /// A direct entry for the user wins and is returned alone, even if role entries also exist.
        /// Otherwise every entry whose legitimate id is one of the current user's roles is
        /// returned. For example, entries for roles A and B with the user in both return both
        /// entries. A null role lookup yields an empty list.
        /// </summary>
        public IList<OmDataRight> GetCurrentUserOrRoleRights(IList<OmDataRight> dataRights)
        {
            var right = dataRights.FirstOrDefault(r => r.LegitimateId == Connection.User.Id);
            if (right != null)
            {
                return new List<OmDataRight> { right };
            }

            var rights = Connection.RoleOperations.GetCurrendUserRoles();
            var userRoleIds = rights?.Select(r => r.Id);
            // userRoleIds is a lazy query and is re-enumerated for each right it tests.
            return userRoleIds != null ? new List<OmDataRight>(dataRights.Where(r => userRoleIds.Contains(r.LegitimateId))) : new List<OmDataRight>();
        }
    }
}
