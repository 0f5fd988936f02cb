/*
 * Thin wrappers pass data-right queries and changes to the right handler of the session looked up
 * by id. ApplyRightsForObjects runs ApplyRightsForObject on each object. That method filters the
 * incoming rights. It then feeds them to a GenericRightHandler, either as given (overwrite) or
 * merged with the stored rights by MatchRights, and saves. The merge only adds flags and
 * legitimates, so stored rights are widened, never narrowed.
 */
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Utils
{
    public static class RightHelper
    {
        public static JalrotorDataRight GetLegitimateDataRight(SessionId sessionId, Guid dataId, Guid legitimateId, Rights rights)
        {
            // If no session is found for the id, the null-conditional skips the rest of the chain
            // and null is returned. The other getters below behave the same way.
            return HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRight(dataId, legitimateId, rights);
        }

        public static IEnumerable<JalrotorDataRight> GetLegitimateDataRights(SessionId sessionId, Guid dataId, bool showDeleted = false)
        {
            return HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRights(dataId, showDeleted);
        }

        public static IEnumerable<JalrotorDataRight> GetLegitimateDataRightsWithoutDeleted(SessionId sessionId, Guid dataId)
        {
            return HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRightsWithoutDeleted(dataId);
        }

        public static void UpdateLegitimateDataRightKey(SessionId sessionId, Guid dataId, Guid legitimateId, byte[] rightKey)
        {
            // Without a session the update is skipped silently and no error is raised; the same
            // holds for the other void wrappers.
            HandlerManager.GetSession(sessionId)?.RightHandler.UpdateLegitimateDataRightKey(dataId, legitimateId, rightKey);
        }

        public static void AddLegitimateDataRight(SessionId sessionId, Guid dataId, Guid legitimateId, Rights rights)
        {
            HandlerManager.GetSession(sessionId)?.RightHandler.AddLegitimateDataRight(dataId, legitimateId, rights);
        }

        public static void RemoveCurrentOrganisationUnitFromRights(SessionId sessionId, Guid dataId)
        {
            HandlerManager.GetSession(sessionId)?.RightHandler.RemoveCurrentOrganisationUnitFromRights(dataId);
        }

        /// <summary>
        /// Apply rights for multiple objects.
        /// 
        /// If mode is <see cref="ChangeRightsMode.DontOverwriteRights"/>, the rights for an object will automatically get added.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="dataList">multiple objects</param>
        /// <param name="newRights">rights to apply</param>
        /// <param name="mode">how the rights should get handeled.</param>
        public static void ApplyRightsForObjects<T>(SessionId sessionId, IEnumerable<T> dataList, List<JalrotorDataRight> newRights, ChangeRightsMode mode) where T : JalrotorData
        {
            // In DoNotChangeRights mode, nothing is changed, not even the incoming rights.
            if (mode == ChangeRightsMode.DoNotChangeRights)
                return;

            // The same newRights instances are passed for every object. ApplyRightsForObject and
            // MatchRights change them in place (OwnerRight, added flags), so those changes carry
            // over to the objects handled later.
            foreach (T data in dataList)
                ApplyRightsForObject(sessionId, data, newRights, mode);
        }

        /// <summary>
        /// Apply rights for a specific object.
        /// 
        /// If mode is <see cref="ChangeRightsMode.DontOverwriteRights"/>, the rights for an object will automatically get added.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="data">the object</param>
        /// <param name="newRights">rights to apply</param>
        /// <param name="mode">how the rights should get handeled.</param>
        /// <param name="ignoreServerKeys">whether rights of server keys are skipped</param>
        public static void ApplyRightsForObject(SessionId sessionId, JalrotorData data, List<JalrotorDataRight> newRights, ChangeRightsMode mode, bool ignoreServerKeys = true)
        {
            // Collects the rights that survive the filter below; a null newRights leaves it empty.
            List<JalrotorDataRight> parameterRights = new List<JalrotorDataRight>(); ;
            bool isOrganisationUnitGroup = data is JalrotorOrganisationUnitGroup;

            if (newRights != null)
            {
                foreach(var rights in newRights)
                {
                    // With ignoreServerKeys true (the default), rights whose legitimate is a
                    // JalrotorServerKey are dropped; with false, every right is kept.
                    if (!ignoreServerKeys || rights.Legitimate is JalrotorServerKey == false)
                    {
                        // OwnerRight is cleared on the caller's own right objects unless the
                        // target is an organisation unit group.
                        if (!isOrganisationUnitGroup)
                            rights.OwnerRight = false;
                        parameterRights.Add(rights);
                    }
                }
            }

            // The handler is disposed after SaveRights. Any mode other than OverwriteRights
            // reaches MatchRights here, because DoNotChangeRights already returned in
            // ApplyRightsForObjects.
            using (GenericRightHandler rightHandler = new GenericRightHandler(sessionId, data, true, mode == ChangeRightsMode.OverwriteRights))
            {
                //Data rights will get added and changed, removed are not needed
                rightHandler.ChangesFromDataRight(mode == ChangeRightsMode.OverwriteRights ? parameterRights : MatchRights(sessionId, data, parameterRights));

                //do the update
                rightHandler.SaveRights();
            }
        }

        /// <summary>
        /// Takes legitimates from the object, that are missing in parameter rights.
        /// Matches missing rights from parameter rights.
        /// </summary>
        private static List<JalrotorDataRight> MatchRights(SessionId sessionId, JalrotorData data, List<JalrotorDataRight> newRights)
        {
            List<JalrotorDataRight> rights = new List<JalrotorDataRight>();

            // Current stored rights of the object, used as the base that the new rights may only
            // add to.
            List<JalrotorDataRight> oldRights = HandlerManager.GetSession(sessionId)?.RightHandler
                                            .GetLegitimateDataRights(data.Id)
                                            .ToList();

            foreach (JalrotorDataRight newRight in newRights)
            {
                // Rights are paired by LegitimateId; if several stored rights share an id, only
                // the first is used.
                JalrotorDataRight oldRight = oldRights.FirstOrDefault(r => r.LegitimateId == newRight.LegitimateId);

                if (oldRight != null)
                {
                    // Each stored flag missing from the new right is ORed back in. Example: stored
                    // Read|Write, new Read|Export, result Read|Write|Export.
                    if (oldRight.Rights != newRight.Rights)
                    {
                        if (!newRight.Rights.HasFlag(Rights.RightRead) && oldRight.Rights.HasFlag(Rights.RightRead))
                        {
                            newRight.Rights |= Rights.RightRead;
                        }

                        if (!newRight.Rights.HasFlag(Rights.RightWrite) && oldRight.Rights.HasFlag(Rights.RightWrite))
                        {
                            newRight.Rights |= Rights.RightWrite;
                        }

                        if (!newRight.Rights.HasFlag(Rights.RightDelete) && oldRight.Rights.HasFlag(Rights.RightDelete))
                        {
                            newRight.Rights |= Rights.RightDelete;
                        }

                        if (!newRight.Rights.HasFlag(Rights.RightRight) && oldRight.Rights.HasFlag(Rights.RightRight))
                        {
                            newRight.Rights |= Rights.RightRight;
                        }

                        if (!newRight.Rights.HasFlag(Rights.RightExport) && oldRight.Rights.HasFlag(Rights.RightExport))
                        {
                            newRight.Rights |= Rights.RightExport;
                        }
                        if (!newRight.Rights.HasFlag(Rights.RightMove) && oldRight.Rights.HasFlag(Rights.RightMove))
                        {
                            newRight.Rights |= Rights.RightMove;
                        }
                        if (!newRight.Rights.HasFlag(Rights.RightPrint) && oldRight.Rights.HasFlag(Rights.RightPrint))
                        {
                            newRight.Rights |= Rights.RightPrint;
                        }

                    }

                    // The stored owner flag always wins, so an owner cleared above stays owner,
                    // and a non-owner cannot become owner here.
                    if (oldRight.OwnerRight != newRight.OwnerRight)
                    {
                        newRight.OwnerRight = oldRight.OwnerRight;
                    }

                }

                // New rights with no stored counterpart are added unchanged.
                rights.Add(newRight);
            }

            // keep missing rights from old rights
            foreach (JalrotorDataRight oldRight in oldRights.Where(cr => !rights.Select(r => r.LegitimateId).Contains(cr.LegitimateId)))
            {
                // Stored rights for legitimates absent from the new list are kept, so the result
                // never loses a legitimate.
                rights.Add(oldRight);
            }

            return rights;
        }
    }
}
