/*
 * Forwards policy calls to the service through the shared connection's PsrServiceOperation:
 * create, change, delete, lookup, and the policy assigned to a category. Every argument passes
 * through unchanged.
 */
using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    public class PolicyOperations
    {
        private readonly Service.Connection _connection;

        public PolicyOperations(Service.Connection connection)
        {
            _connection = connection;
        }
        public JalrotorPolicy AddPolicy(JalrotorPolicy policy)
        {
            return _connection.PsrServiceOperation(x => x.AddPolicy(policy));
        }

        public void UpdatePolicy(JalrotorPolicy policy)
        {
            _connection.PsrServiceOperation(x => x.UpdatePolicy(policy));
        }

        public void DeletePolicy(JalrotorPolicy policy)
        {
            _connection.PsrServiceOperation(x => x.DeletePolicy(policy));
        }

        /// <summary>
        /// The category is sent together with only the policy's id, whereas GetCategoryPolicy takes
        /// the category alone and returns the whole policy.
        /// </summary>
        public void SetCategoryPolicy(JalrotorPolicyCategory category, Guid policyId)
        {
            _connection.PsrServiceOperation(x=>x.SetCategoryPolicy(category, policyId));
        }

        public JalrotorPolicy GetCategoryPolicy(JalrotorPolicyCategory category)
        {
             return _connection.PsrServiceOperation(x=>x.GetCategoryPolicy(category));
        }

        public JalrotorPolicy GetPolicy(Guid policyId)
        {
            return _connection.PsrServiceOperation(x => x.GetPolicy(policyId));
        }

        /// <summary>
        /// Callers that omit take send 0, and no value of take is interpreted or bounded here.
        /// </summary>
        public IList<JalrotorPolicy> GetPolicies(int take = 0)
        {
            return _connection.PsrServiceOperation(x => x.GetPolicies(take));
        }
    }
}
