using System;
using System.Collections.Generic;
using System.Security.Policy;
using TorsaRo;
using TorsaRo.RSA;
using JalrotorExceptionLib;
using TelneNia.Extensions;
using PelreTec.Structure;
using DalvoFen;
using JalrotorStringLib;

namespace TelneNia.Handler
{
    /// <summary>
    /// The PolicyHandler-Class
    /// </summary>
    internal class PolicyHandler : HandlerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PolicyHandler" /> class.
        /// </summary>
        /// <param name="sessionId">The current session information.</param>
        /// <param name="connection">The connection to use in this class</param>
        public PolicyHandler(OmSessionId sessionId, OmConnection connection)
            : base(sessionId, connection)
        { }

        #region public methods
        /// <summary>
        /// Adds the policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        /// <returns>OmPolicy.</returns>
        public OmPolicy AddPolicy(OmPolicy policy)
        {
            // Every method in this handler passes straight to Connection.PolicyOperations, with no
            // checks or caching here. Null arguments and unknown ids are handled by that layer.
            return Connection.PolicyOperations.AddPolicy(policy);
        }

        /// <summary>
        /// Updates the policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public void UpdatePolicy(OmPolicy policy)
        {
            Connection.PolicyOperations.UpdatePolicy(policy);
        }

        /// <summary>
        /// Delete policy.
        /// </summary>
        /// <param name="policy">The policy.</param>
        public void DeletePolicy(OmPolicy policy)
        {
            Connection.PolicyOperations.DeletePolicy(policy);
        }

        /// <summary>
        /// Gets the specified policy.
        /// </summary>
        /// <param name="policyId">The policy Id.</param>
        /// <returns>OmPolicy.</returns>
        public OmPolicy GetPolicy(Guid policyId)
        {
            // PasswordHandler calls this for each policy-checked item on every save, so the policy
            // is read fresh each time.
            return Connection.PolicyOperations.GetPolicy(policyId);
        }

        /// <summary>
        /// Gets the policies.
        /// </summary>
        /// <returns>
        /// IList.
        /// </returns>
        public IList<OmPolicy> GetPolicies()
        {
            return Connection.PolicyOperations.GetPolicies();
        }
        #endregion
    }
}
