/*
 * Gives one session client-side access to data rights. Most methods forward to the connection's
 * RightOperations, while a few combine those calls with the current user, the user's roles and the
 * ids held in CurrentUserKey. GetCurrentUserOrRoleRights narrows a list of rights to the entries
 * that apply to the caller, and AreSecuredDataRights builds on that result. HasCurrentUserRightTo
 * and VerifyObjectRight turn a role-aware lookup into a boolean or an exception. The two
 * GetCurrentSessionDataRight methods try the user's own id first and then each key id the session
 * holds.
 */
using JalrotorExceptionLib;
using AlleRo;
using PsrClientLayer.Singletons;
using PsrClientLib;
using AlleLio.Language;
using PsrServiceClientLayer.ServiceOperations;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Handler
{
    internal class RightHandler : HandlerBase
    {
        public RightHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
            : base(sessionId, connection)
        { }

        #region ServerPublicKey

        public byte[] GetServerPublicKey()
        {
            return Connection.RightOperations.GetServerPublicKey();
        }

        #endregion ServerPublicKey

        #region DataRight

        /// <summary>
        /// Returns null both when the service finds no matching right and when the right it finds
        /// has no key, so the result alone does not tell these cases apart.
        /// </summary>
        public byte[] GetRightKey(Guid dataId, Guid legitimateId, Rights rights)
        {
            var right = Connection.RightOperations.GetLegitimateDataRight(dataId, legitimateId, rights);
            return right?.RightKey;
        }

        public void UpdateLegitimateDataRight(Guid dataId, Guid legitimateId, Rights right)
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

        public void UpdateLegitimateDataRightSecuredData(Guid dataId, Guid legitimateId, bool securedData)
        {
            Connection.RightOperations.UpdateLegitimateDataRightSecuredData(dataId, legitimateId, securedData);
        }

        /// <summary>
        /// A direct right of the current user takes precedence: if one exists, only that entry is
        /// returned and role rights are ignored. Otherwise the result holds every entry whose
        /// LegitimateId is one of the user's role ids, or is empty when the role lookup yields
        /// null. Example: with entries for the user and for role R, only the user's entry comes
        /// back; with entries for roles R and S and the user in R only, the R entry comes back.
        /// </summary>
        public IList<JalrotorDataRight> GetCurrentUserOrRoleRights(IList<JalrotorDataRight> dataRights)
        {
            var currentUserRight = dataRights.FirstOrDefault(r => r.LegitimateId == Connection.CurrentUserId);

            if (currentUserRight != null)
            {
                return new List<JalrotorDataRight> { currentUserRight };
            }

            // The roles are fetched once here, but the Select projection is enumerated again by
            // each Contains call in the Where below.
            var userRoleIds = Connection.RoleOperations.GetCurrendUserRoles()?
                .Select(r => r.Id);

            if (userRoleIds != null)
            {
                return new List<JalrotorDataRight>(dataRights.Where(r => userRoleIds.Contains(r.LegitimateId)));
            }

            return new List<JalrotorDataRight>();
        }

        /// <summary>
        /// True only when at least one applicable right exists and all of them are marked
        /// SecuredData. The Count check makes an empty result count as not secured, because All
        /// alone returns true for an empty list.
        /// </summary>
        public bool AreSecuredDataRights(IList<JalrotorDataRight> dataRights)
        {
            var userOrRoleRights = GetCurrentUserOrRoleRights(dataRights);

            return userOrRoleRights.Count != 0 && userOrRoleRights.All(r => r.SecuredData);
        }

        /// <summary>
        /// Any value without a case below falls back to the enum's ToString text instead of a
        /// localized resource string.
        /// </summary>
        public string GetRightsString(Rights right)
        {
            switch (right)
            {
                case Rights.RightRead: return RightHandlerResource.RightRead;
                case Rights.RightWrite: return RightHandlerResource.RightWrite;
                case Rights.RightDelete: return RightHandlerResource.RightDelete;
                case Rights.RightRight: return RightHandlerResource.RightRight;
                case Rights.RightMove: return RightHandlerResource.RightMove;
                case Rights.RightExport: return RightHandlerResource.RightExport;
                case Rights.RightPrint: return RightHandlerResource.RightPrint;
                case Rights.RightAppend: return RightHandlerResource.RightAppend;
                default: return right.ToString();
            }
        }

        public void RemoveLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights)
        {
            Connection.RightOperations.RemoveLegitimateDataRight(dataId, legitimateId, rights);
        }

        public Guid? RemoveAllRights(Guid dataId, bool allRights)
        {
            return Connection.RightOperations.RemoveAllLegitimateDataRights(dataId, allRights);
        }

        public void AddLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights)
        {
            Connection.RightOperations.AddLegitimateDataRight(dataId, legitimateId, rights);
        }

        public void BulkLegitimateDataRight(List<BulkDataRights> rights)
        {
            Connection.RightOperations.BulkLegitimateDataRight(rights);
        }

        public void UpdateLegitimateDataRightKey(Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            Connection.RightOperations.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }

        public void UpdateLegitimateSealId(Guid dataId, Guid legitimateId, Guid? sealId)
        {
            Connection.RightOperations.UpdateLegitimateSealId(dataId, legitimateId, sealId);
        }

        public IEnumerable<JalrotorDataRight> GetLegitimateByLegitimateId(Guid legitimateId)
        {
            return Connection.RightOperations.GetLegitimateByLegitimateId(legitimateId);
        }

        public IEnumerable<JalrotorDataRight> GetLegitimateDataRights(Guid dataId, bool checkRights = false, bool showDeletedNames = false)
        {
            return Connection.RightOperations.GetLegitimateDataRights(dataId, checkRights, showDeletedNames);
        }

        public IEnumerable<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(Guid dataId)
        {
            return Connection.RightOperations.GetLegitimateDataRightsWithoutDeleted(dataId);
        }

        public IEnumerable<JalrotorDataRight> GetLegitimateDataRightsWithTemporalRights(Guid dataId, DateTime validFrom, DateTime validTo)
        {
            return Connection.RightOperations.GetLegitimateDataRightsWithTemporalRights(dataId, validFrom, validTo);
        }

        public Rights? GetCurrentConnectionDataRights(Guid dataId)
        {
            return Connection.RightOperations.GetCurrentConnectionDataRights(dataId);
        }

        public JalrotorDataRight GetLegitimateDataRight(Guid dataId, Guid legitimateId, Rights rights)
        {
            return Connection.RightOperations.GetLegitimateDataRight(dataId, legitimateId, rights);
        }

        public JalrotorDataRight GetLegitimateDataRightCheckRoles(Guid dataId, Guid legitimateId, Rights rights)
        {
            return Connection.RightOperations.GetLegitimateDataRightCheckRoles(dataId, legitimateId, rights);
        }

        /// <summary>
        /// Uses the role-aware lookup, so a right the user holds only through a role also counts. A
        /// null result from the service means the user has no such right.
        /// </summary>
        public bool HasCurrentUserRightTo(Guid dataId, Rights rights)
        {
            return GetLegitimateDataRightCheckRoles(dataId, Connection.CurrentUser.Id, rights) != null;
        }

        /// <summary>
        /// Throws JalrotorExceptionRight with RightInsufficientRight instead of returning false,
        /// for callers that must abort.
        /// </summary>
        public void VerifyObjectRight(Guid dataId, Rights rights)
        {
            if (!HasCurrentUserRightTo(dataId, rights))
            {
                // The message is prefixed through nameof, so it keeps the right method name if the
                // method is renamed.
                throw new JalrotorExceptionRight($"{nameof(VerifyObjectRight)}: Insufficient right", JalrotorExceptionCode.RightInsufficientRight);
            }
        }

        public ListFilter GetRightListFilter()
        {
            return Connection.RightOperations.GetRightListFilter();
        }

        /// <summary>
        /// Looks up the right for the user's own id first. If there is none, it tries each key id
        /// in CurrentUserKey.Keys in enumeration order and stops at the first hit. When nothing
        /// matches it returns null, because newData keeps the last failed lookup. Each try is a
        /// separate service call, so a session holding n keys can cost up to n+1 calls.
        /// </summary>
        public JalrotorDataRight GetCurrentSessionDataRight(Guid dataId, Rights rights)
        {
            var newData = GetLegitimateDataRight(dataId, Connection.CurrentUserId, rights);

            if (newData != null)
            {
                return newData;
            }

            foreach (var key in Connection.CurrentUserKey.Keys)
            {
                newData = GetLegitimateDataRight(dataId, key.Id, rights);

                if (newData != null)
                {
                    break;
                }
            }

            return newData;
        }

        /// <summary>
        /// Uses the same search order as GetCurrentSessionDataRight, but a found right only ends
        /// the search if it carries a RightKey. If no candidate has a key, the result is whatever
        /// the last lookup returned. Example: the user has a right without a key and holds no other
        /// keys, so that keyless right is returned. If the user also holds keys A and B, where A's
        /// right has no key and B has no right, the result is null from B's lookup.
        /// </summary>
        public JalrotorDataRight GetCurrentSessionDataRightWithRightKey(Guid dataId, Rights rights)
        {
            var newData = GetLegitimateDataRight(dataId, Connection.CurrentUserId, rights);

            if (newData?.RightKey != null)
            {
                return newData;
            }

            foreach (var key in Connection.CurrentUserKey.Keys)
            {
                newData = GetLegitimateDataRight(dataId, key.Id, rights);

                if (newData?.RightKey != null)
                {
                    break;
                }
            }

            return newData;
        }

        public void PublishDataRightUpdated(DataRightChangedEvent dataRightChange)
        {
            Connection.RightOperations.PublishDataRightUpdated(dataRightChange);
        }

        public void RequestDataRight(Guid dataId, JalrotorEntityObjectType type)
        {
            Connection.RightOperations.RequestDataRight(dataId, type);
        }

        public void RemoveCurrentOrganisationUnitFromRights(Guid dataId)
        {
            Connection.RightOperations.RemoveCurrentOrganisationUnitFromRights(dataId);
        }

        public List<Tuple<Guid, JalrotorEntityObjectType>> LoadSealedRightsInDatas(List<Tuple<Guid, JalrotorEntityObjectType>> data)
        {
            return Connection.RightOperations.LoadSealedRightsInDatas(data);
        }

        #endregion DataRight
    }
}
