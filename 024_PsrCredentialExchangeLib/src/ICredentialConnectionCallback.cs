/*
 * Lets the hosting side supply credential data for a client's requested login.
 */
using System;

namespace PsrCredentialExchangeLib
{
    public interface ICredentialConnectionCallback
    {
        CredentialData GetCredentialData(Guid clientInstanceId, string clientType, string clientVersion, UserLogin requestedUserLogin);
    }
}
