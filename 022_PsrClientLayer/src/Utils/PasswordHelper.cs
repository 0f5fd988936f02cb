/*
 * Fetches the container for a password id from the session's container handler, passing null as
 * the handler's second argument.
 */
using System;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;

namespace PsrClientLayer.Utils
{
    public static class PasswordHelper
    {
        public static JalrotorContainer GetContainer(SessionId sessionId, Guid passwordId)
        {
            return HandlerManager.GetSession(sessionId).ContainerHandler.GetContainer(passwordId, null);
        }
    }
}
