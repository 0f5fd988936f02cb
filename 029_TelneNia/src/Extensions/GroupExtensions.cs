/*
 * Produces a member-by-member copy of an organisation unit group, returning null for null input.
 */
using PelreTec.Structure;

namespace TelneNia.Extensions
{
    public static class GroupExtensions
    {
        public static OmOrganisationUnitGroup Clone(this OmOrganisationUnitGroup group)
        {
            if (group == null)
                return null;

            // The copy carries over EntityState as well as data rights, tags and parent bindings.
            // These members are assigned from the source rather than rebuilt.
            var clone = new OmOrganisationUnitGroup()
            {
                Id = group.Id,
                GroupName = group.GroupName,
                DataRights = group.DataRights,
                DataTags = group.DataTags,
                EntityState = group.EntityState,
                IsFavorite = group.IsFavorite,
                ChangedOrganisationUnitId = group.ChangedOrganisationUnitId,
                ParentDataBindings = group.ParentDataBindings,
                PublicKey = group.PublicKey,
                TimeStamp = group.TimeStamp,
                ValidTimeStamp = group.ValidTimeStamp,
                Description = group.Description
            };

            return clone;

        }
    }
}
