/*
 * Passes calls through to the session's policy handler to list all policies sorted by name, and to
 * read or assign the policy for a category. When Session is null, nothing is called and the reads
 * return null.
 */
using PsrClientLayer.Base;

using QuaveVia.PsrService;

using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Models
{
    public class PolicyCategoriesModel : PsrModelBase
    {
        public IList<JalrotorPolicy>? LoadPolicies()
        {
            var policies = Session?.PolicyHandler.GetPolicies(0);

            return policies?.OrderBy(p => p.Name).ToList();
        }

        public JalrotorPolicy? GetCategoryPolicy(JalrotorPolicyCategory policyCategory)
        { 
            var categoryPolicy = Session?.PolicyHandler.GetCategoryPolicy(policyCategory);

            return categoryPolicy;
        }

        public void SetCategoryPolicy(JalrotorPolicyCategory policyCategory, Guid policyId)
        {
            Session?.PolicyHandler.SetCategoryPolicy(policyCategory, policyId);
        }
    }
}
