using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Binds one member of a seal overview (who may release, who must).
    /// </summary>
    public class SealOverviewMemberBinding
    {
        public SealOverviewMemberBinding(SealOverviewMember sealOverviewMember)
        {
            SealOverviewMember = sealOverviewMember;
        }

        public SealOverviewMember SealOverviewMember { get; }
    }
}
