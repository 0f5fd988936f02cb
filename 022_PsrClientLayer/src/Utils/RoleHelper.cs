/*
 * Builds a display name for a role, falling back to an unknown-role text.
 */
using AlleLio.Language;
using QuaveVia.PsrService;
using System;

namespace PsrClientLayer.Utils
{
    public static class RoleHelper
    {
        public static string GetDisplayName(JalrotorRole role, Guid? dataId = null)
        {
            if (role != null)
                return role.ExtendedDataName();

            // Without a role, the id is appended after a space so unknown entries stay
            // distinguishable.
            if (dataId != null)
                return HandlerResource.UnknownRole + " " + dataId;

            return HandlerResource.UnknownRole;
        }
    }
}
