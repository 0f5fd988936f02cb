/*
 * Writes policies through the policy repository for the current connection. Add and update set the
 * entity state before calling the repository, and delete calls Remove.
 */
using System;
using ElnoTra;
using PelreTec.Structure;

namespace DalvoFen.Manager
{
    /// <summary>
    /// Writes policies; reads come from the base manager.
    /// </summary>
    internal class OmPolicyManager : OmManagerBase
    {
        public OmPolicyManager(OmConnection connection)
            : base(connection)
        {
        }

        public OmPolicy AddPolicy(OmPolicy policy)
        {
            // An empty id is replaced with a new one; any other id is kept as given.
            if (policy.Id == Guid.Empty)
            {
                policy.Id = Guid.NewGuid();
            }

            policy.EntityState = OmEntityWithStringId.EntityStates.Added;
            OmDatabase.GetRepository<OmPolicy>(CurrentConnection).Add(policy);
            // The same instance is returned, now carrying its id and the Added state.
            return policy;
        }

        public void UpdatePolicy(OmPolicy policy)
        {
            policy.EntityState = OmEntityWithStringId.EntityStates.Modified;
            OmDatabase.GetRepository<OmPolicy>(CurrentConnection).Update(policy);
        }

        /// <summary>
        /// Marks the policy deleted in offline mode.
        /// </summary>
        public void DeletePolicy(OmPolicy policy)
        {
            // No entity state is set here, unlike add and update.
            OmDatabase.GetRepository<OmPolicy>(CurrentConnection).Remove(policy);
        }
    }
}
