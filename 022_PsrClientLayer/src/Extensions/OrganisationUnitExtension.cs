/*
 * Adds organisation-unit queries that go through the session's TemplateHandler, which is looked up
 * by session id on every call. Also provides an Active Directory origin check and deep copies of
 * unit users and groups.
 */
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Extensions
{
    public static class OrganisationUnitExtension
    {
        public static bool HasRightTemplateGroups(this JalrotorOrganisationUnit organisationUnit, SessionId sessionId)
        {
            // Builds the template group list and only tests whether it has any entry.
            return HandlerManager.GetSession(sessionId).TemplateHandler
                .GetTemplateGroupList(organisationUnit.Id, false).Any();
        }

        public static List<JalrotorTemplateGroup> GetTemplateGroups(this JalrotorOrganisationUnit organisationUnit, SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).TemplateHandler
                .GetTemplateGroupList(organisationUnit.Id, false).ToList();
        }

        /// <summary>
        /// Asks the handler for a count directly instead of fetching the group list.
        /// </summary>
        public static int GetTemplateGroupCount(this JalrotorOrganisationUnit organisationUnit, SessionId sessionId)
        {
            return HandlerManager.GetSession(sessionId).TemplateHandler
                .GetTemplateGroupCount(organisationUnit.Id);
        }

        /// <summary>
        /// Gets if the given organisation unit was imported from Active Directory
        /// </summary>
        public static bool IsActiveDirectoryObject(this JalrotorOrganisationUnit organisationUnit)
        {
            // A null id is treated as Guid.Empty, so both null and the empty Guid mean the unit
            // was not imported.
            return (organisationUnit.ActiveDirectoryObjektId ?? System.Guid.Empty) != System.Guid.Empty;
        }

        /// <summary>
        /// Copy kept for undo.
        /// </summary>
        public static JalrotorOrganisationUnitUser Clone(this JalrotorOrganisationUnitUser user) => user.DeepClone();

        /// <summary>
        /// Serializer-based deep copy, so the clone shares no references with the original group.
        /// </summary>
        public static JalrotorOrganisationUnitGroup Clone(this JalrotorOrganisationUnitGroup group) => group.DeepClone();
    }
}
