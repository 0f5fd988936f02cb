/*
 * Wraps either an organisation-unit user or a group for preview; each constructor sets one and
 * nulls the other, so the non-null property shows which kind it is.
 */
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class OrganisationUnitPreviewBinding
    {
        public OrganisationUnitPreviewBinding(JalrotorOrganisationUnitUser user)
        {
            User = user;
            Group = null;
        }

        public OrganisationUnitPreviewBinding(JalrotorOrganisationUnitGroup group)
        {
            Group = group;
            User = null;
        }

        #region Properties

        public JalrotorOrganisationUnitUser User { get; }

        public JalrotorOrganisationUnitGroup Group { get; }

        #endregion
    }
}
