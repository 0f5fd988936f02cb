/*
 * Forwards the management of authenticator configurations for one session to the
 * AuthManagingOperations of the Connection given at construction. A configuration is attached to
 * an object by its id and entity type, and can be read back with GetAuthenticatorConfig. The
 * authenticators of that configuration are then listed, counted and deleted through the same
 * PsrAuthConfig. No method here validates its arguments or keeps state, so every check and every
 * error comes from the operations object.
 */
using System;
using System.Collections.Generic;
using MiriTra;
using MiriTra.Management;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System.Windows;
using System.Windows.Interop;
using AlleLio;
using PrisaRio;
using PsrAuthenticationObjectLib.Authentication.AuthResult;
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrClientLayer.Utils;
using PsrAuthenticationObjectLib.Authentication.Request;
using JalrotorExceptionLib;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Security.Cryptography.X509Certificates;

namespace PsrClientLayer.Handler
{
  internal class AuthManagingHandler : HandlerBase
  {
    public AuthManagingHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
    {

    }

    public PsrAuthConfig AddAuthenticatorConfig(Guid attachedToObjectId, JalrotorEntityObjectType objectType)
    {
      return this.Connection.AuthManagingOperations.AddAuthenticatorConfig(attachedToObjectId, objectType);
    }

    /// <summary>
    /// The configuration is passed along with the authenticator, so the caller must already hold
    /// the PsrAuthConfig from one of the config methods.
    /// </summary>
    public void DeleteAuthenticator(PsrAuthenticator auth, PsrAuthConfig config)
    {
      this.Connection.AuthManagingOperations.DeleteAuthenticator(auth, config);
    }

    public void DeleteAuthenticatorConfig(PsrAuthConfig config)
    {
      this.Connection.AuthManagingOperations.DeleteAuthenticatorConfig(config);
    }

    public int GetAuthenticatorCount(PsrAuthConfig psrConfig)
    {
      return this.Connection.AuthManagingOperations.GetAuthenticatorCount(psrConfig);
    }

    public List<PsrAuthenticator> GetAuthenticators(PsrAuthConfig config)
    {
      return this.Connection.AuthManagingOperations.GetAuthenticators(config);
    }

    /// <summary>
    /// Unlike AddAuthenticatorConfig, which takes an object id, this lookup takes the attached
    /// JalrotorData object itself.
    /// </summary>
    public PsrAuthConfig GetAuthenticatorConfig(JalrotorData attachedToObject, JalrotorEntityObjectType objectType)
    {
      return this.Connection.AuthManagingOperations.GetAuthenticatorConfig(attachedToObject, objectType);
    }

    public string GetUserIdentityByOrganisationUnit(JalrotorOrganisationUnit user)
    {
      return this.Connection.AuthManagingOperations.GetUserIdentityByOrganisationUnit(user);
    }

    /// <summary>
    /// Answers for the whole list with a single bool computed by the operations object, not with
    /// one answer per authenticator.
    /// </summary>
    public bool HasDeletionRights(List<PsrAuthenticator> authenticators)
    {
      return this.Connection.AuthManagingOperations.HasDeletionRights(authenticators);
    }
  }
}
