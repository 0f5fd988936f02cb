/*
 * Copies roles shallowly, tells whether a role came from Active Directory, and counts a role's
 * members through the session's RoleHandler.
 */
using System;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Extensions
{
    public static class RoleExtensions
    {
        public static JalrotorRole Clone(this JalrotorRole role)
        {
            if (role == null)
            {
                return null;
            }

            // Shallow copy: reference-type members are shared with the original, and properties
            // not listed here keep their defaults.
            return new JalrotorRole
            {
                Id = role.Id,
                RoleName = role.RoleName,
                RoleDescription = role.RoleDescription,
                DataTags = role.DataTags,
                ChangedOrganisationUnit = role.ChangedOrganisationUnit,
                ChangedOrganisationUnitId = role.ChangedOrganisationUnitId,
                ChildDataBindings = role.ChildDataBindings,
                DataRights = role.DataRights,
                DataStates = role.DataStates,
                ExtensionData = role.ExtensionData,
                HasTrigger = role.HasTrigger,
                HasTriggerAlert = role.HasTriggerAlert,
                IsFavorite = role.IsFavorite,
                ParentDataBindings = role.ParentDataBindings,
                PublicKey = role.PublicKey,
                TimeStamp = role.TimeStamp,
                ValidTimeStamp = role.ValidTimeStamp
            };
        }

        /// <summary>
        /// Gets if the given role is a role from Active Directory System
        /// </summary>
        public static bool IsActiveDirectoryObject(this JalrotorRole role)
        {
            // A role counts as an Active Directory object only with both a non-empty object id and
            // a non-blank domain; either one alone is not enough.
            return (role.ActiveDirectoryObjektId != Guid.Empty) &&
                   !string.IsNullOrWhiteSpace(role.ActiveDirectoryDomain);
        }

        /// <summary>
        /// Gets the member-count of the given role
        /// </summary>
        public static int GetMembersCount(this JalrotorRole role, SessionId sessionId)
        {
            // A null role counts as zero members without touching the session.
            if (role == null)
            {
                return 0;
            }

            // Fetches the whole user list for the role just to read its Count.
            return HandlerManager.GetSession(sessionId).RoleHandler.GetUsersInRole(role.Id).Count;
        }
    }
}
