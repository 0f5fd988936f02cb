/*
 * Business-manager contract for storing a new secret for a credential and resetting login state
 * for one numbered factor of a user.
 */
using PsrAuthenticationObjectLib.Authentication.AuthData;
using PsrAuthenticationObjectLib.AuthSecrets;
using System;

namespace PsrAuthenticationObjectLib.Authentication.Interfaces
{
    public interface IAuthAuthenticationManager : IAuthBusinessManager
    {
        void UpdateAuthenticatorSecret(AuthCredential credential, BaseAuthSecret secret);
        void ResetLoginForFactor(int factor, Guid userId);
    }
}
