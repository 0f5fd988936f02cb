using System.Collections.Generic;
using PelreTec.Structure;
using TelneNia.Base;

namespace TelneNia.Model
{
    /// <summary>
    /// The password policies of the database to choose from.
    /// </summary>
    public class PolicySelectionModel : PsrModelBase
    {
        public PolicySelectionModel(OmSessionId sessionId) : base(sessionId)
        {
        }

        public IList<OmPolicy> Policies => Session.PolicyHandler.GetPolicies();
    }
}
