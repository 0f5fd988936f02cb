/*
 * Forwards each policy operation for one session to the connection's PolicyOperations and adds no
 * checks or caching of its own. Results, null handling and exceptions all come from that service
 * layer.
 */
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;

namespace PsrClientLayer.Handler
{
    internal class PolicyHandler : HandlerBase
    {
        public PolicyHandler(SessionId sessionId, PsrServiceClientLayer.Service.Connection connection)
            : base(sessionId, connection)
        { }

        public JalrotorPolicy AddPolicy(JalrotorPolicy policy)
        {
            return Connection.PolicyOperations.AddPolicy(policy);
        }

        public void UpdatePolicy(JalrotorPolicy policy)
        {
            Connection.PolicyOperations.UpdatePolicy(policy);
        }

        public void DeletePolicy(JalrotorPolicy policy)
        {
            Connection.PolicyOperations.DeletePolicy(policy);
        }

        public void SetCategoryPolicy(JalrotorPolicyCategory category, Guid policyId)
        {
            Connection.PolicyOperations.SetCategoryPolicy(category, policyId);
        }

        public JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category)
        {
            return Connection.PolicyOperations.GetCategoryPolicy(category);
        }

        public JalrotorPolicy GetPolicy(Guid policyId)
        {
            return Connection.PolicyOperations.GetPolicy(policyId);
        }

        /// <summary>
        /// The take argument goes to the service unchanged, including its default of 0. What 0
        /// means is decided by GetPolicies in the service layer, not here.
        /// </summary>
        public IList<JalrotorPolicy> GetPolicies(int take = 0)
        {
            return Connection.PolicyOperations.GetPolicies(take);
        }
    }
}
