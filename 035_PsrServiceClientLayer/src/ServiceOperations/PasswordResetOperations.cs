/*
 * Exposes the service's password-reset calls as plain methods. Each method forwards its arguments
 * unchanged, inside a lambda, to the shared connection's PsrServiceOperation and returns whatever
 * that call yields. Nothing is checked or transformed here, so null, empty or unknown values reach
 * the service as given. The class holds no state other than the connection handed to its
 * constructor.
 */
using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class PasswordResetOperations
    {
        /// <summary>
        /// Set once in the constructor and never replaced, so every method on an instance goes
        /// through the same connection.
        /// </summary>
        private readonly Service.Connection _connection;

        /// <summary>
        /// A null connection is not rejected here; the failure only shows up when a method first
        /// dereferences the field.
        /// </summary>
        public PasswordResetOperations(Service.Connection connection)
        {
            _connection = connection;
        }
        public JalrotorPasswordReset AddPasswordReset(JalrotorPasswordReset reset, Guid? parentOrganisationUnitId)
        {
            return _connection.PsrServiceOperation(x => x.AddPasswordReset(reset, parentOrganisationUnitId));
        }

        public JalrotorPasswordReset UpdatePasswordReset(JalrotorPasswordReset reset)
        {
            return _connection.PsrServiceOperation(x => x.UpdatePasswordReset(reset));
        }

        public void DeletePasswordReset(Guid resetId)
        {
            _connection.PsrServiceOperation(x => x.DeletePasswordReset(resetId));
        }

        public JalrotorPasswordReset GetPasswordReset(Guid id)
        {
            return _connection.PsrServiceOperation(x => x.GetPasswordReset(id));
        }

        public IEnumerable<JalrotorPasswordReset> GetPasswortResetList(ListFilter filter)
        {
            return _connection.PsrServiceOperation(x => x.GetPasswortResetList(filter));
        }

        public ListFilter GetPasswordResetListFilter(bool defaultFilter)
        {
            return _connection.PsrServiceOperation(x => x.GetPasswordResetListFilter(defaultFilter));
        }

        /// <summary>
        /// All ids go to the service in one call rather than one call per id, so an empty list
        /// still results in a PsrServiceOperation call.
        /// </summary>
        public void ExecuteResets(List<Guid> resetIds)
        {
            _connection.PsrServiceOperation(x => x.ExecuteResets(resetIds));
        }

        public JalrotorCredentialCheck CheckCredentialsWithReset(Guid containerId, Guid resetId)
        {
            return _connection.PsrServiceOperation(x => x.CheckCredentialsWithReset(containerId, resetId));
        }

        public IList<Guid> GetPasswordResetsForConnectedPassword(Guid containerId)
        {
            return _connection.PsrServiceOperation(x => x.GetPasswordResetsForConnectedPassword(containerId));
        }

        public void ResetCredentialCheck(Guid containerId)
        {
            _connection.PsrServiceOperation(x => x.ResetCredentialCheck(containerId));
        }
    }
}
