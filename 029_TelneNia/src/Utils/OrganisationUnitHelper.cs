using System;
using System.Windows.Media;
using TelneNia.Handler;
using TelneNia.Singletons;
using AlleLio.Language;
using ElnoTra.FilterObjects;
using PelreTec.Structure;

namespace TelneNia.Utils
{
    /// <summary>
    ///     This class provides helper methods for dealing with organisation units.
    /// </summary>
    public static class OrganisationUnitHelper
    {
        /// <summary>
        ///     Gets the cached organisation unit.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="ouList">The ou list.</param>
        /// <returns>OmOrganisationUnit.</returns>
        public static OmOrganisationUnit GetCachedOrganisationUnit(OmSessionId sessionId, Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            // Looks the session up on every call. Pass ouList to search a given node list instead
            // of the handler's default; null keeps the default.
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetCachedOrganisationUnit(id, ouList);
        }

        /// <summary>
        ///     Gets the name of the cached organisation unit.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>String.</returns>
        public static string GetCachedOrganisationUnitName(OmSessionId sessionId, Guid id)
        {
            // Returns only the name, resolved through the same per-session handler.
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetCachedOrganisationUnitName(id);
        }

        /// <summary>
        ///     Gets the cached parent organisation unit.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="ouList">The ou list.</param>
        /// <returns>OmOrganisationUnit.</returns>
        public static OmOrganisationUnit GetCachedParentOrganisationUnit(OmSessionId sessionId, Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            // Finds the parent of the unit with this id, optionally within the given node list.
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetCachedParentOrganisationUnit(id, ouList);
        }

        /// <summary>
        ///     Gets the organisation unit list filter.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="defaultFilter">if set to <c>true</c> [default filter].</param>
        /// <returns>ListFilter.</returns>
        public static ListFilter GetOrganisationUnitListFilter(OmSessionId sessionId, bool defaultFilter = false)
        {
            return new ListFilter();
        }

        /// <summary>
        ///     Gets the organisation unit user.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns>OmOrganisationUnitUser.</returns>
        public static OmOrganisationUnitUser GetOrganisationUnitUser(OmSessionId sessionId, Guid userId)
        {
            // Looks up a user by id through the session's organisation unit handler.
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetOrganisationUnitUser(userId);
        }

        /// <summary>
        ///     Gets the organisation unit group.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>OmOrganisationUnitGroup.</returns>
        public static OmOrganisationUnitGroup GetOrganisationUnitGroup(OmSessionId sessionId, Guid id)
        {
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetOrganisationUnitGroup(id);
        }

        /// <summary>
        ///     Gets the organisation unit image.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>ImageSource.</returns>
        public static ImageSource GetOrganisationUnitImage(OmSessionId sessionId, Guid id)
        {
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.GetOrganisationUnitImage(id);
        }


        /// <summary>
        /// Display name for a unit that may be missing. When the unit is present, dataId is
        /// ignored. When it is null, the generic unknown text is used, with the id appended if one
        /// is given, e.g. "&lt;unknown text&gt; (d3b07384-d9a0-4c2e-9f1b-0a1b2c3d4e5f)". The Guid
        /// is formatted in its default hyphenated form.
        /// </summary>
        public static string GetOrganisationUnitDisplayName(OmOrganisationUnit organisationUnit, Guid? dataId = null)
        {
            if (organisationUnit != null)
            {
                return organisationUnit.DataName();
            }
            return dataId.HasValue ? $"{Global.Unknown} ({dataId})" : Global.Unknown;
        }

        /// <summary>
        /// Same fallback rule as for units, but it uses the unknown-user resource text.
        /// </summary>
        public static string GetUserDisplayName(OmOrganisationUnitUser organisationUnitUser = null, Guid? dataId = null)
        {
            if (organisationUnitUser != null)
            {
                return organisationUnitUser.DataName();
            }
            return dataId.HasValue ? $"{HandlerResource.UnknownUser} ({dataId})" : HandlerResource.UnknownUser;
        }

        /// <summary>
        /// Same fallback rule as for units, but it uses the unknown-group resource text.
        /// </summary>
        public static string GetGroupDisplayName(OmOrganisationUnitGroup organisationUnitGroup, Guid? dataId = null)
        {
            if (organisationUnitGroup != null)
            {
                return organisationUnitGroup.DataName();
            }
            return dataId.HasValue ? $"{HandlerResource.UnknownGroup} ({dataId})" : HandlerResource.UnknownGroup;
        }
    }
}
