/*
 * Forwards email verification calls to the handler of the given session. When no session is found
 * for the id, the call does nothing and raises no error.
 */
using System;
using PsrClientLayer.Handler;

namespace PsrClientLayer.Utils
{
    public static class EmailVerificationHelper
    {
        public static void SetEmailVerification(String email, String payload, String signature, String nonce, SessionId sessionId)
        {
            HandlerManager.GetSession(sessionId)?.EmailVerificationHandler.SetEmailVerification(email, payload, signature, nonce);
        }

        public static void CheckEmailVerification(Guid userId, SessionId sessionId)
        {
            HandlerManager.GetSession(sessionId)?.EmailVerificationHandler.CheckEmailVerification(userId);
        }

        public static void StartEmailVerification(Guid userId, SessionId sessionId)
        {
            HandlerManager.GetSession(sessionId)?.EmailVerificationHandler.StartEmailVerification(userId);
        }
    }
}
