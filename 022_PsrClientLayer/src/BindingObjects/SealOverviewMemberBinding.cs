using System;
using System.Collections.Generic;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one member of a seal overview (who may release, who must), with the current user's
    /// answer to the member's release requests.
    /// </summary>
    public class SealOverviewMemberBinding
    {
        public SealOverviewMemberBinding(SealOverviewMember sealOverviewMember)
        {
            SealOverviewMember = sealOverviewMember;
        }

        public SealOverviewMember SealOverviewMember { get; }

        public Guid? LegitimateId => SealOverviewMember.LegitimateId;

        public JalrotorData Legitimate => SealOverviewMember.Legitimate;

        public bool IsRole => SealOverviewMember.IsRole;

        public bool IsNoRight => SealOverviewMember.IsNoRight;

        public bool RequireUserAction => SealOverviewMember.RequireUserAction;

        public SealCurrentState State => SealOverviewMember.State;

        public List<JalrotorSealKeyRelease> ReleaseKeys => SealOverviewMember.ReleaseKeys;

        public JalrotorSealState UserRequestReactionState { get; set; }

        public string UserRequestReactionReason { get; set; }
    }
}
