/*
 * Wraps the service's authenticator operations: creating and deleting authenticator
 * configurations, listing, counting and deleting authenticators, checking deletion rights, and
 * querying users and organisation units by second-factor setup. Each method passes a lambda with
 * the like-named call to the shared connection's `PsrServiceOperation` and returns its result
 * untouched. There is no local logic or error handling, so any exception from that call reaches
 * the caller.
 */
using System;
using System.Collections.Generic;
using MiriTra;
using MiriTra.Management;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    /// <summary>
    /// Stateless apart from the injected connection; every method issues exactly one service
    /// operation.
    /// </summary>
    public class AuthManagingOperations
    {
        private readonly Service.Connection _connection;

        public AuthManagingOperations(Service.Connection connection)
        {
            _connection = connection;
        }

        public PsrAuthConfig AddAuthenticatorConfig(Guid attachedToObjectId, JalrotorEntityObjectType objectType)
        {
            return
                _connection.PsrServiceOperation(x => x.AddAuthenticatorConfig(attachedToObjectId, objectType));
        }

        /// <summary>
        /// Takes both the authenticator and its configuration and forwards them together; nothing
        /// checks here that they belong together.
        /// </summary>
        public void DeleteAuthenticator(PsrAuthenticator auth, PsrAuthConfig config)
        {
            _connection.PsrServiceOperation(x => x.DeleteAuthenticator(auth, config));
        }

        public void DeleteAuthenticatorConfig(PsrAuthConfig config)
        {
            _connection.PsrServiceOperation(x => x.DeleteAuthenticatorConfig(config));
        }

        /// <summary>
        /// The count comes straight from the service operation; no local list is counted.
        /// </summary>
        public int GetAuthenticatorCount(PsrAuthConfig psrConfig)
        {
            return _connection.PsrServiceOperation(x => x.GetAuthenticatorCount(psrConfig));
        }

        public List<PsrAuthenticator> GetAuthenticators(PsrAuthConfig config)
        {
            return
                _connection.PsrServiceOperation(x => x.GetAuthenticators(config));
        }

        /// <summary>
        /// Looks up a configuration by a `JalrotorData` object, while `AddAuthenticatorConfig`
        /// takes an object id and type.
        /// </summary>
        public PsrAuthConfig GetAuthenticatorConfig(JalrotorData attachedToObject, JalrotorEntityObjectType objectType)
        {
            return _connection.PsrServiceOperation(
                x => x.GetAuthenticatorConfig(attachedToObject, objectType));
        }

        public string GetUserIdentityByOrganisationUnit(JalrotorOrganisationUnit user)
        {
            return _connection.PsrServiceOperation(x => x.GetUserIdentityByOrganisationUnit(user));
        }

        /// <summary>
        /// Sends the whole authenticator list in one call and returns the service's single bool for
        /// it.
        /// </summary>
        public bool HasDeletionRights(List<PsrAuthenticator> authenticators)
        {
            return _connection.PsrServiceOperation(x=> x.HasDeletionRights(authenticators));
        }

        public List<JalrotorOrganisationUnitUser> GetUsersWithSecondFactorConfiguredByType(AuthTypes authType)
        {
            return _connection.PsrServiceOperation(x => x.GetUsersWithSecondFactorConfiguredByType(authType));
        }

        public List<JalrotorOption> GetAllOusWithSecondFactorRequired()
        {
            return _connection.PsrServiceOperation(x => x.GetAllOusWithSecondFactorRequired());
        }
    }
}
