/*
 * Loads the password reset entries linked to one password id from the session's password reset
 * handler and returns that list as is.
 */
namespace PsrClientLayer.Utils
{
    using System;
    using System.Collections.Generic;
    using Handler;
    using QuaveVia.PsrService;

    public static class PasswordResetHelper
    {
        public static List<JalrotorPasswordReset> LoadLinkedPasswordResets(SessionId sessionId, Guid passwordId)
        {
            return HandlerManager.GetSession(sessionId).PasswordResetHandler.LoadLinkedPasswordResets(passwordId);
        }
    }
}
