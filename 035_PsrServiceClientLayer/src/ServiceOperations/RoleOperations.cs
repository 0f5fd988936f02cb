/*
 * Wraps the role calls of the service behind one object. Every method hands a lambda to the shared
 * Connection's PsrServiceOperation, and that lambda calls the matching member on the argument it
 * receives, with the method's own parameters captured. Results come back unchanged, and void
 * methods discard whatever the call yields. No state is kept besides the connection, so the
 * methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class RoleOperations
    {
        /// <summary>
        /// Set once by the constructor and used by every method; a null value is not rejected here
        /// and only fails with a NullReferenceException when a method first dereferences it.
        /// </summary>
        private readonly Connection _connection;

        public RoleOperations(Connection connection)
        {
            _connection = connection;
        }

        public JalrotorRole GetRole(Guid roleId)
        {
            return _connection.PsrServiceOperation(x => x.GetRole(roleId));
        }

        /// <summary>
        /// The key bytes are passed through as given; nothing in this class checks them.
        /// </summary>
        public JalrotorRole AddRole(JalrotorRole role, byte[] publicKey, byte[] encryptedRolePrivateKey)
        {
            return _connection.PsrServiceOperation(x => x.AddRole(role, publicKey, encryptedRolePrivateKey));
        }

        public void UpdateRole(JalrotorRole role)
        {
            _connection.PsrServiceOperation(x => x.UpdateRole(role));
        }

        public void ReactivateRole(Guid id)
        {
            _connection.PsrServiceOperation(x => x.ReactivateRole(id));
        }

        public void DestroyRole(Guid roleId)
        {
            _connection.PsrServiceOperation(x => x.DestroyRole(roleId));
        }

        public void DeleteRole(JalrotorRole role)
        {
            _connection.PsrServiceOperation(x => x.DeleteRole(role));
        }

        public IList<JalrotorRole> GetCurrendUserRoles()
        {
            return _connection.PsrServiceOperation(x => x.GetCurrendUserRoles());
        }

        public IList<JalrotorRole> GetUserRoles(Guid userId)
        {
            return _connection.PsrServiceOperation(x => x.GetUserRoles(userId));
        }

        public List<JalrotorOrganisationUnitUser> GetUsersInRole(Guid roleId)
        {
            return _connection.PsrServiceOperation(x => x.GetUsersInRole(roleId));
        }

        public List<JalrotorRole> GetRoleList(ListFilter filter)
        {
            // A null filter is replaced by a default ListFilter before the lambda is built, so the
            // captured variable already holds the new object and the call never receives null.
            if (filter == null)
            {
                filter = new ListFilter();
            }
            return _connection.PsrServiceOperation(x => x.GetRoleList(filter));
        }

        public ListFilter GetRoleListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetRoleListFilter(defaultFilter));
        }

        public bool HasRoleMasterKeyMode(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.HasRoleMasterKeyMode(id));
        }

        public JalrotorRole ImportRole(JalrotorRole role, byte[] publicKey, byte[] encryptedPrivateKey)
        {
            return _connection.PsrServiceOperation(x => x.ImportRole(role, publicKey, encryptedPrivateKey));
        }

        public List<JalrotorOrganisationUnitUser> GetRoleMembers(Guid roleId)
        {
            return _connection.PsrServiceOperation(x => GetUsersInRole(roleId));
        }


    }
}
