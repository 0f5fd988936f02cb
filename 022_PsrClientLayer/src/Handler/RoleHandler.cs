/*
 * Manages roles for one session. Queries forward to the connection's RoleOperations, while the
 * add, update and delete paths do client-side work first. Creating a role generates a new RSA key
 * pair, wraps its private key with the current user's public key and keeps the pair in the
 * session's key store. Roles linked to an Active Directory profile get extra guards: in master-key
 * mode they cannot be deleted, and UpdateRole rejects changes to their directory-derived fields.
 */
using JalrotorExceptionLib;
using AlleRo;
using TorsaRo;
using TorsaRo.RSA;
using PsrClientLayer.Singletons;
using QuaveVia.PsrService;
using PsrServiceClientLayer.Service;
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Handler
{
    internal class RoleHandler : HandlerBase
    {
        public RoleHandler(SessionId sessionId, Connection connection)
            : base(sessionId, connection)
        { }

        /// <summary>
        /// The private key leaves the client only in encrypted form, wrapped with the creating
        /// user's public key, and is sent together with the plain public key. The pair is
        /// registered in the session's key store under the id returned by AddRole, so AddKey must
        /// come after that call. If AddRole throws, nothing is stored.
        /// </summary>
        public JalrotorRole AddRole(JalrotorRole role)
        {
            var rsa = new JalrotorRsa();
            var key = JalrotorEncryption.EncryptWithPublicKey(CurrentSession.User.PublicKey, rsa.PrivateKey);
            var retrunRole = Connection.RoleOperations.AddRole(role, rsa.PublicKey, key);
            HandlerManager.GetConnection(this.SessionId).CurrentUserKey.AddKey(retrunRole.Id, rsa);
            return retrunRole;
        }

        public void UpdateRole(JalrotorRole role)
        {
            CheckAllowModifyRole(role);
            Connection.RoleOperations.UpdateRole(role);
        }

        /// <summary>
        /// Refuses to relink a role to the profile it already has. Otherwise it copies the profile
        /// id and domain onto the passed role object in place, turns ActiveDirectorySync off and
        /// saves it without going through CheckAllowModifyRole.
        /// </summary>
        public void UpdateActiveDirectoryRoleProfile(JalrotorRole role, JalrotorActiveDirectoryProfile activeDirectoryProfile)
        {
            if (role.ActiveDirectoryProfileId == activeDirectoryProfile.Id)
            {
                throw new JalrotorException("The role is already connected to this profile!");
            }

            role.ActiveDirectoryProfileId = activeDirectoryProfile.Id;
            role.ActiveDirectoryDomain = activeDirectoryProfile.UserDomain;
            role.ActiveDirectorySync = false;
            Connection.RoleOperations.UpdateRole(role);
        }

        public void ReactivateRole(Guid id)
        {
            Connection.RoleOperations.ReactivateRole(id);
        }

        public void DestroyRole(Guid roleId)
        {
            Connection.RoleOperations.DestroyRole(roleId);
        }

        public void DeleteRole(JalrotorRole role)
        {
            if (IsActiveDirectoryJalrotorRoleInMasterKeyMode(role))
            {
                throw new JalrotorException("Roles from Active Directory in MasterKeyMode are not allowed to modify!", JalrotorExceptionCode.RoleFromActiveDirectoryInMasterkeyModeNotAllowedToModify);
            }
            Connection.RoleOperations.DeleteRole(role);
        }

        /// <summary>
        /// An empty id returns silently, while an unknown id or a role without a profile throws.
        /// The role is reloaded from the service before saving, so only the sync flag changes and
        /// all other fields are saved as they were stored.
        /// </summary>
        public void ChangeActiveDirectoryJalrotorRoleSyncProperty(Guid roleId, bool newSyncState)
        {
            if (roleId == Guid.Empty)
            {
                return;
            }

            var role = GetRole(roleId);
            if (role == null)
            {
                throw new JalrotorException("The role is not found!", JalrotorExceptionCode.RoleByRoleIdNotFound);
            }

            if (role.ActiveDirectoryProfileId == null)
            {
                throw new JalrotorException("The role is not from Active Directory!", JalrotorExceptionCode.RoleIsNotFromActiveDirectory);
            }

            role.ActiveDirectorySync = newSyncState;
            Connection.RoleOperations.UpdateRole(role);
        }

        public IList<JalrotorRole> GetCurrendUserRoles()
        {
            return Connection.RoleOperations.GetCurrendUserRoles();
        }


        public IList<JalrotorRole> GetUserRoles(Guid userId)
        {
            return Connection.RoleOperations.GetUserRoles(userId);
        }

        public List<JalrotorOrganisationUnitUser> GetUsersInRole(Guid roleId)
        {
            return Connection.RoleOperations.GetUsersInRole(roleId);
        }

        public List<JalrotorRole> GetRoleList(ListFilter filter)
        {
            return Connection.RoleOperations.GetRoleList(filter);
        }

        public JalrotorRole GetRole(Guid roleId)
        {
            return Connection.RoleOperations.GetRole(roleId);
        }

        public bool HasRoleMasterKeyMode(Guid id)
        {
            return Connection.RoleOperations.HasRoleMasterKeyMode(id);
        }

        /// <summary>
        /// Roles without a profile return false without a service call, because the &amp;&amp;
        /// short-circuits before HasRoleMasterKeyMode is asked.
        /// </summary>
        public bool IsActiveDirectoryJalrotorRoleInMasterKeyMode(JalrotorRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }

            return role.ActiveDirectoryProfileId != null && HasRoleMasterKeyMode(role.Id);
        }

        /// <summary>
        /// Falls back to the session's SingletonRolesList when none is passed in. Null is returned
        /// when no list instance is available or the id is not in it.
        /// </summary>
        public JalrotorRole GetCachedRole(Guid id, SingletonRolesList singletonRolesList = null)
        {
            if (singletonRolesList == null)
            {
                singletonRolesList = SingletonRolesList.GetInstance(SessionId);
            }

            return singletonRolesList?.GetRoleById(id);
        }

        /// <summary>
        /// Roles without a profile, and profile roles that are not in master-key mode, pass without
        /// checks. For a master-key role the stored copy is fetched, and any change to the
        /// directory object id, profile id, domain, sync flag, name or description throws. Other
        /// fields may still change. If no stored copy is found, no comparison is made.
        /// </summary>
        private void CheckAllowModifyRole(JalrotorRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException(nameof(role));
            }

            if (role.ActiveDirectoryProfileId == null)
            {
                return;
            }

            if (IsActiveDirectoryJalrotorRoleInMasterKeyMode(role))
            {
                var regularDbRole = GetRole(role.Id);

                if (regularDbRole != null)
                {
                    if (role.ActiveDirectoryObjektId != regularDbRole.ActiveDirectoryObjektId
                        || role.ActiveDirectoryProfileId != regularDbRole.ActiveDirectoryProfileId
                        || role.ActiveDirectoryDomain != regularDbRole.ActiveDirectoryDomain
                        || role.ActiveDirectorySync != regularDbRole.ActiveDirectorySync
                        || role.RoleName != regularDbRole.RoleName
                        || role.RoleDescription != regularDbRole.RoleDescription)
                    {
                        throw new JalrotorException("Informations from Active Directory are not allowed to modify.", JalrotorExceptionCode.ActiveDirectoryInformationsAreNotAllowedToModify);
                    }
                }
            }
        }
    }
}
