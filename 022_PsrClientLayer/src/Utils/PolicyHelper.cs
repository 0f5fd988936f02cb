/*
 * Resolves an optional policy id to a policy through the session's policy handler.
 */
namespace PsrClientLayer.Utils
{
    using System;
    using Handler;
    using QuaveVia.PsrService;

    public static class PolicyHelper
    {
        public static JalrotorPolicy GetPolicy(SessionId sessionId, Guid? policyId)
        {
            // A missing id returns null without looking up the session.
            if (policyId == null)
            {
                return null;
            }

            return HandlerManager.GetSession(sessionId).PolicyHandler.GetPolicy(policyId.Value);
        }
    }
}
