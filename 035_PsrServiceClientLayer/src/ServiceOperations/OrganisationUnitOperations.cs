/*
 * Forwards organisation-unit work to the Connection held from construction: users, groups, images,
 * passwords, activation, deletion, filtered lists, rights and license queries. Each method wraps a
 * single call on the lambda's parameter and returns its result unchanged; nothing is computed,
 * validated or cached locally. Key material, password hashes and salts arrive as byte arrays
 * produced by the caller and pass through untouched. Any hashing or encryption therefore has to
 * happen before these methods are called. GetOrganisationUnitListFilter can supply a ListFilter
 * that the list methods then take.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class OrganisationUnitOperations
    {
        readonly Connection _connection;

        public OrganisationUnitOperations(Connection connection)
        {
            _connection = connection;
        }

        public int GetOrganisationUnitUserCount()
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUserCount());
        }

        /// <summary>
        /// parentOrganisationUnitId defaults to null and is forwarded whether null or not. The
        /// caller gets back the object the operation returns, not the group that was passed in.
        /// </summary>
        public JalrotorOrganisationUnitGroup AddOrganisationUnitGroup(JalrotorOrganisationUnitGroup group, byte[] publicKey, byte[] encryptedGroupPrivateKey, Guid? parentOrganisationUnitId = null)
        {
            return _connection.PsrServiceOperation(x => x.AddOrganisationUnitGroup(group, publicKey, encryptedGroupPrivateKey, parentOrganisationUnitId));
        }

        /// <summary>
        /// The password hash, salt and three key blobs are all byte[] and are forwarded in this
        /// same positional order. Swapping two arguments on either side compiles without error but
        /// sends the wrong data.
        /// </summary>
        public JalrotorOrganisationUnitUser AddOrganisationUnitUser(JalrotorOrganisationUnitUser user, byte[] userPasswordHash, byte[] userPasswordSalt, byte[] publicKey, byte[] encryptedUserPrivateKey, byte[] encryptedCurrentUserPrivateKey, Guid? parentOrganisationUnitId = null)
        {
            return _connection.PsrServiceOperation(x => x.AddOrganisationUnitUser(
                user, userPasswordHash, userPasswordSalt, publicKey, encryptedUserPrivateKey, encryptedCurrentUserPrivateKey, parentOrganisationUnitId));
        }

        /// <summary>
        /// All four byte arrays are positional and of the same type. This method only forwards
        /// them, so producing the new hash and the re-encrypted private key is up to the caller.
        /// </summary>
        public void ChangeOrganisationUnitUserPassword(Guid userId, byte[] oldHash, byte[]newHash, byte[] newUserPasswordSalt, byte[] newEncryptedUserPrivateKey)
        {
            _connection.PsrServiceOperation(x => x.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt, newEncryptedUserPrivateKey));
        }

        public void ResetSecondFactor(Guid userId)
        {
            _connection.PsrServiceOperation(x => x.ResetSecondFactor(userId));
        }

        /// <summary>
        /// Returns the Stream exactly as the operation yields it, without reading, buffering or
        /// disposing it here. The caller ends up holding it.
        /// </summary>
        public Stream GetOrganisationUnitImage(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitImage(id));
        }

        /// <summary>
        /// Takes a Guid fileHandle rather than image bytes or a stream, so the image content itself
        /// never passes through this method.
        /// </summary>
        public void UpdateOrganisationUnitImage(Guid id, Guid fileHandle)
        {
            _connection.PsrServiceOperation(x => x.UpdateOrganisationUnitImage(id, fileHandle));
        }

        public void DeleteOrganisationUnitImage(Guid id)
        {
            _connection.PsrServiceOperation(x => x.DeleteOrganisationUnitImage(id));
        }

        /// <summary>
        /// The nullable Guid comes back unchanged, null included, so callers have to handle the
        /// null case themselves.
        /// </summary>
        public Guid? GetOrganisationUnitUserGuid(string username)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUserGuid(username));
        }

        public byte[] GetCurrentOrganisationUnitUserSalt()
        {
            return _connection.PsrServiceOperation(x => x.GetCurrentOrganisationUnitUserSalt());
        }

        /// <summary>
        /// This string overload calls GetOrganisationUnitUserByName, while the Guid overload below
        /// calls GetOrganisationUnitUser. Overload resolution on the argument type therefore picks
        /// between two differently named operations.
        /// </summary>
        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(string username)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUserByName(username));
        }

        public JalrotorOrganisationUnitUser GetOrganisationUnitUser(Guid userId)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUser(userId));
        }

        public JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(Guid groupId)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitGroup(groupId));
        }
        public void UpdateOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup)
        {
            _connection.PsrServiceOperation(x => x.UpdateOrganisationUnitGroup(organisationUnitGroup));
        }

        public void UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser user)
        {
            _connection.PsrServiceOperation(x => x.UpdateOrganisationUnitUser(user));
        }
        /// <summary>
        /// Changes only the user type, by id, unlike UpdateOrganisationUnitUser, which sends the
        /// whole user object.
        /// </summary>
        public void UpdateOrgnisationUnitUserType(Guid userId, JalrotorOrganisationUnitUserType userType)
        {
            _connection.PsrServiceOperation(x => x.UpdateOrgnisationUnitUserType(userId, userType));
        }

        /// <summary>
        /// Each of the six list methods forwards its ListFilter unchanged. The plain and Root
        /// variants differ only in which operation they call.
        /// </summary>
        public List<JalrotorOrganisationUnit> GetOrganisationUnitList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitList(filter));
        }

        public List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUserList(filter));
        }

        public List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitGroupList(filter));
        }

        public List<JalrotorOrganisationUnit> GetOrganisationUnitRootList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitRootList(filter));
        }

        public List<JalrotorOrganisationUnitUser> GetOrganisationUnitUserRootList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitUserRootList(filter));
        }

        public List<JalrotorOrganisationUnitGroup> GetOrganisationUnitGroupRootList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitGroupRootList(filter));
        }

        public void ReactivateOrganisationUnit(Guid id)
        {
            _connection.PsrServiceOperation(x => x.ReactivateOrganisationUnit(id));
        }

        /// <summary>
        /// The non-final deletes take the full group or user object, while the Finally variants
        /// take only an id. Each of the four calls its own operation.
        /// </summary>
        public void DeleteOrganisationUnitGroup(JalrotorOrganisationUnitGroup organisationUnitGroup)
        {
            _connection.PsrServiceOperation(x => x.DeleteOrganisationUnitGroup(organisationUnitGroup));
        }

        public void DeleteOrganisationUnitUserFinally(Guid organisationUnitUserId)
        {
            _connection.PsrServiceOperation(x => x.DeleteOrganisationUnitUserFinally(organisationUnitUserId));
        }

        public void DeleteOrganisationUnitGroupFinally(Guid organisationUnitGroupId)
        {
            _connection.PsrServiceOperation(x => x.DeleteOrganisationUnitGroupFinally(organisationUnitGroupId));
        }

        public void DeleteOrganisationUnitUser(JalrotorOrganisationUnitUser organisationUnitUser)
        {
            _connection.PsrServiceOperation(x => x.DeleteOrganisationUnitUser(organisationUnitUser));
        }

        public void ActivateUser(JalrotorOrganisationUnitUser organisationUnitUser)
        {
            _connection.PsrServiceOperation(x => x.ActivateUser(organisationUnitUser));
        }

        /// <summary>
        /// deactivationUtcDate defaults to null and is forwarded as given. No current time is
        /// filled in and no time-zone conversion happens here, so the DateTime's Kind reaches the
        /// operation unchanged.
        /// </summary>
        public void DeactivateUser(JalrotorOrganisationUnitUser organisationUnitUser, DateTime? deactivationUtcDate = null)
        {
            _connection.PsrServiceOperation(x => x.DeactivateUser(organisationUnitUser, deactivationUtcDate));
        }

        public bool DoesCurrentUserNeedToChangePassword()
        {
            return _connection.PsrServiceOperation(x => x.DoesCurrentUserNeedToChangePassword());
        }

        /// <summary>
        /// The returned ListFilter is the type the list, root-list and structure methods of this
        /// class accept.
        /// </summary>
        public ListFilter GetOrganisationUnitListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitListFilter(defaultFilter));
        }

        public bool HasUserMasterKeyMode(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.HasUserMasterKeyMode(id));
        }

        public bool HasGroupMasterKeyMode(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.HasGroupMasterKeyMode(id));
        }

        /// <summary>
        /// Returns IList rather than List, unlike the other list methods, so callers should not
        /// rely on the concrete List type here.
        /// </summary>
        public IList<OrganisationUnitStructure> GetOrganisationUnitStructure(ListFilter listFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitStructure(listFilter));
        }

        public bool LicenseAllowsLightClientUsers()
        {
            return _connection.PsrServiceOperation(x => x.LicenseAllowsLightClientUsers());
        }

        /// <summary>
        /// The result is a list of ids, not organisation-unit objects. Callers that need details
        /// must fetch them through the Get methods.
        /// </summary>
        public IList<Guid> GetOrganisationUnitIdsWithRight(Rights right)
        {
            return _connection.PsrServiceOperation(x => x.GetOrganisationUnitIdsWithRight(right));
        }

        /// <summary>
        /// Takes password data as one EncryptedUserPassword object instead of the separate hash,
        /// salt and key arrays that AddOrganisationUnitUser uses. It returns the operation's user
        /// object rather than the argument.
        /// </summary>
        public JalrotorOrganisationUnitUser ImportUser(JalrotorOrganisationUnitUser user, EncryptedUserPassword passwordInformations)
        {
            return _connection.PsrServiceOperation(x => x.ImportUser(user, passwordInformations));
        }
    }
}
