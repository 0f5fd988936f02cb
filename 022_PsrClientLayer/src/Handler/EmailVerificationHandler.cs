/*
 * Forwards the steps of e-mail verification for one session to the server: starting and checking
 * it for a user id, and setting it from an e-mail address with payload, signature and nonce; it
 * adds no logic or state of its own.
 */
using PsrClientLayer.Singletons;
using PsrServiceClientLayer.Service;
using System;

namespace PsrClientLayer.Handler
{
    internal class EmailVerificationHandler : HandlerBase
    {   
        public EmailVerificationHandler(
            SessionId sessionId,
            Connection connection) : 
            base(sessionId, connection)
        {
        }

        public void SetEmailVerification(string email, string payload, string signature, string nonce)
        {
            Connection.EmailVerificationOperations.SetEmailVerification(email, payload, signature, nonce);
        }

        public void CheckEmailVerification(Guid userId)
        {
            Connection.EmailVerificationOperations.CheckEmailVerification(userId);
        }

        public void StartEmailVerification(Guid userId)
        {
            Connection.EmailVerificationOperations.StartEmailVerification(userId);
        }
    }
}
