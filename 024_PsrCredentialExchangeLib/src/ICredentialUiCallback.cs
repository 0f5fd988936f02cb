/*
 * Hooks through which the library asks the hosting UI to log in, show errors and log messages.
 */
using System;

namespace PsrCredentialExchangeLib
{
    public interface ICredentialUiCallback
    {
        void LoginWithCredentialData(CredentialData credentialData);

        void ShowError(Exception ex, ErrorLevel errorLevel);

        void LogInfo(string info);
    }
}
