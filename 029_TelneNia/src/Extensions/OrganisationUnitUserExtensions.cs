using System;
using PelreTec.Structure;
using TelneNia.Handler;

namespace TelneNia.Extensions
{
    public static class OrganisationUnitUserExtensions
    {
        /// <summary>
        /// True when the user holds the given rights on the data; false without a session.
        /// </summary>
        public static bool HasLegitimateDataRight(this OmOrganisationUnitUser user, OmSessionId sessionId, Guid dataId, OmRights rights)
        {
            return HandlerManager.GetSession(sessionId)?.RightHandler.GetLegitimateDataRight(dataId, user.Id, rights) != null;
        }

        /// <summary>
        /// Copy for undo; the binding and right lists are shared with the original.
        /// </summary>
        public static OmOrganisationUnitUser Clone(this OmOrganisationUnitUser user)
        {
            return new OmOrganisationUnitUser
            {
                Id = user.Id,
                UserName = user.UserName,
                FirstName = user.FirstName,
                LastName = user.LastName,
                Mail = user.Mail,
                Description = user.Description,
                DataRights = user.DataRights,
                DataTags = user.DataTags,
                EntityState = user.EntityState,
                IsFavorite = user.IsFavorite,
                ChangedOrganisationUnitId = user.ChangedOrganisationUnitId,
                ParentDataBindings = user.ParentDataBindings,
                PublicKey = user.PublicKey,
                TimeStamp = user.TimeStamp,
                ValidTimeStamp = user.ValidTimeStamp
            };
        }
    }
}
