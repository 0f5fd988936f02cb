/*
 * Passes progress-token calls for one session to Connection.DataOperations and returns the results
 * unchanged. Registering a token with its info, action and action type gives back an int identity.
 * UnregisterProgressToken takes that same identity, and its bool result comes straight from the
 * service.
 */
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;
using System.Collections.Generic;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Handler class for callbacks.
    /// </summary>
    internal class CallbackHandler : HandlerBase
    {
        /// <inheritdoc />
        public CallbackHandler(SessionId sessionId, Connection connection) : base(sessionId, connection) { }

        public int RegisterProgressToken(string tokenInfo, int psrAction, int psrActionType, string taskName = null)
        {
            return Connection.DataOperations.RegisterProgressToken(tokenInfo, psrAction, psrActionType, taskName);
        }

        public bool UnregisterProgressToken(int tokenIdentity)
        {
            return Connection.DataOperations.UnregisterProgressToken(tokenIdentity);
        }

        public IList<ProgressToken> GetCurrentUserProgressTokens()
        {
            return Connection.DataOperations.GetCurrentUserProgressTokens();
        }
    }
}
