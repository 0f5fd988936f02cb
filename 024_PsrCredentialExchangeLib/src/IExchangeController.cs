/*
 * Receives the calls the pipe service accepts. CredentialExchangeService forwards each contract
 * operation to the matching member here; RequestCredentials and LoginStatusChanged arrive as the
 * On handlers.
 */
using System;
using System.Collections.Generic;

namespace PsrCredentialExchangeLib
{
    internal interface IExchangeController
    {
        void OnClientRequestedCredentials(Guid messageId, int pid, Guid clientInstanceId, string clientType, string clientVersion, UserLogin userLogin);
        void OnClientLoginStatusChanged(int pid, string databaseName, string userName, LoginStatus loginStatus);
        void LoginWithCredentialData(Guid messageId, CredentialData credentialData);

        Dictionary<UserLogin, LoginStatus> GetCurrentLoginStatus();
    }
}
