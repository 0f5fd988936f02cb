namespace PsrClientLayer.Utils
{
    using System;
    using System.Windows.Media;
    using Handler;
    using AlleLio.Language;
    using QuaveVia.PsrService;
    using Singletons;

    /// <summary>
    /// Session-based lookups for organisation units, users and groups. Most methods return null,
    /// false or 0 when the session is not found, instead of throwing.
    /// </summary>
    public static class OrganisationUnitHelper
    {
        public static JalrotorOrganisationUnit GetCachedOrganisationUnit(SessionId sessionId, Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetCachedOrganisationUnit(id, ouList);            
        }

        /// <summary>
        /// The ouList argument is not passed on; the name comes from the handler's own cache.
        /// </summary>
        public static string GetCachedOrganisationUnitName(SessionId sessionId, Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetCachedOrganisationUnitName(id);
        }

        public static JalrotorOrganisationUnit GetCachedParentOrganisationUnit(SessionId sessionId, Guid id, SingletonOrganisationUnitNodesList ouList = null)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetCachedParentOrganisationUnit(id, ouList);
        }
        
        public static ListFilter GetOrganisationUnitListFilter(SessionId sessionId, bool defaultFilter = false)
        {
            return HandlerManager.GetSession(sessionId)?.ListFilterHandler.GetOrganisationUnitListFilter(defaultFilter);
        }

        public static JalrotorOrganisationUnitUser GetOrganisationUnitUser(SessionId sessionId, Guid userId)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetOrganisationUnitUser(userId);
        }

        public static JalrotorOrganisationUnitGroup GetOrganisationUnitGroup(SessionId sessionId, Guid id)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetOrganisationUnitGroup(id);
        }

        /// <summary>
        /// Changes the organisation unit user password.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="userId">The user unique identifier.</param>
        /// <param name="oldHash">The old user hash.</param>
        /// <param name="newHash">The new user hash.</param>
        /// <param name="newUserPasswordSalt">The new user hash salt.</param>
        /// <param name="newEncryptedUserPrivateKey">The new encrypted user private key.</param>
        public static void ChangeOrganisationUnitUserPassword(SessionId sessionId, Guid userId, byte[] oldHash, byte[] newHash, byte[] newUserPasswordSalt,
            byte[] newEncryptedUserPrivateKey)
        {
            HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.ChangeOrganisationUnitUserPassword(userId, oldHash, newHash, newUserPasswordSalt,
                newEncryptedUserPrivateKey);
        }

        public static ImageSource GetOrganisationUnitImage(SessionId sessionId, Guid id)
        {
            // The true argument is passed on to the handler's image lookup for every call.
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.GetOrganisationUnitImage(id, true);
        }

        /// <summary>
        /// Falls back to the unknown text with the id in brackets, for example "Unknown (…guid…)",
        /// so a missing unit still shows which record it was.
        /// </summary>
        public static string GetOrganisationUnitDisplayName(JalrotorOrganisationUnit organisationUnit, Guid? dataId = null)
        {
            if (organisationUnit != null)
            {
                return organisationUnit.ExtendedDataName();
            }
            if (dataId.HasValue)
            {
                return Global.Unknown + " (" + dataId.Value + ")";                
            }

            return Global.Unknown;
        }

        public static string GetUserDisplayName(JalrotorOrganisationUnitUser organisationUnitUser, Guid? dataId = null)
        {
            if ( organisationUnitUser != null )
            {
                return organisationUnitUser.ExtendedDataName();
            }

            if ( dataId.HasValue )
            {
                return HandlerResource.UnknownUser + " (" + dataId.Value + ")";
            }

            return HandlerResource.UnknownUser;
        }

        public static string GetGroupDisplayName(JalrotorOrganisationUnitGroup organisationUnitGroup, Guid? dataId = null)
        {
            if ( organisationUnitGroup != null )
            {
                return organisationUnitGroup.ExtendedDataName();
            }

            if ( dataId.HasValue )
            {
                return HandlerResource.UnknownGroup + " (" + dataId.Value + ")";
            }

            return HandlerResource.UnknownGroup;
        }

        /// <summary>
        /// Gets a value indicating whether the Active Directory Jalrotor Organisation Unit is in Secret Owner Mode.
        /// </summary>
        /// <value><c>true</c> if the Active Directory Jalrotor Organisation Unit is in Secret Owner Mode; <c>false</c> otherwise.</value>
        public static bool? IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(SessionId sessionId, JalrotorOrganisationUnit organisationUnit)
        {
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.IsActiveDirectoryJalrotorOrganisationUnitInMasterKeyMode(organisationUnit); 
        }

        /// <summary>
        /// Gets a value indicating whether the current user has Secret Owner Mode.
        /// </summary>        
        public static bool IsCurrentUserInMasterKeyMode(SessionId sessionId)
        {
            // Unlike the other lookups this one does not use the null-conditional operator and
            // throws when the session is missing; it also reads the user from CurrentSession, not
            // from the session given.
            return HandlerManager.GetSession(sessionId).OrganisationUnitHandler.HasUserMasterKeyMode(CurrentSession.User.Id);
        }

        /// <summary>
        /// Gets a value indicating whether the user has a secret owner mode.
        /// </summary>
        /// <param name="sessionId">The identifier of the session to query the data for.</param>
        /// <param name="userId">The identifier of the user to query the key mode for.</param>
        /// <returns>
        ///   <c>true</c> if the user has a secret owner mode; <c>false</c> otherwise.
        /// </returns>
        public static bool IsUserInMasterKeyMode(SessionId sessionId, Guid userId)
            => HandlerManager.GetSession(sessionId).OrganisationUnitHandler.HasUserMasterKeyMode(userId);

        /// <summary>
        /// Determines whether the group has a secret owner mode.
        /// </summary>
        /// <param name="sessionId">The identifier of the session to query the data for.</param>
        /// <param name="groupId">The identifier of the group to query the key mode for.</param>
        /// <returns>
        ///   <c>true</c> if the group has a secret owner mode; <c>false</c> otherwise.
        /// </returns>
        public static bool IsGroupInMasterKeyMode(SessionId sessionId, Guid groupId)
            => HandlerManager.GetSession(sessionId).OrganisationUnitHandler.HasGroupMasterKeyMode(groupId);

        /// <summary>
        /// Determines whether the AD profile has a secret owner mode.
        /// </summary>
        /// <param name="sessionId">The identifier of the session to query the data for.</param>
        /// <param name="profileId">The identifier of the profile to query the key mode for.</param>
        /// <returns>
        ///   <c>true</c> if the profile has a secret owner mode; <c>false</c> otherwise.
        /// </returns>
        public static bool IsAdProfileInMasterKeyMode(SessionId sessionId, Guid profileId)
            => HandlerManager.GetSession(sessionId).ActiveDirectoryHandler.IsProfileInMasterKeyMode(profileId);

        public static void ClearLocalImageCache(SessionId sessionId)
        {
            HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.ClearLocalImageCache();
        }

        public static bool LicenseAllowsLightClientUsers(SessionId sessionId)
        {
            // A missing session counts as not allowed.
            return HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.LicenseAllowsLightClientUsers() ?? false;
        }
        
        #region FOR TEST PROJECT

        /// <summary>
        /// Writes the user and then returns a fresh copy read back from the session; the object
        /// passed in is not returned. With no session the write is skipped and the lookup returns
        /// null.
        /// </summary>
        public static JalrotorOrganisationUnitUser UpdateOrganisationUnitUser(JalrotorOrganisationUnitUser user, SessionId sessionId)
        {
            HandlerManager.GetSession(sessionId)?.OrganisationUnitHandler.UpdateOrganisationUnitUser(user);
            user = GetOrganisationUnitUser(sessionId, user.Id);
            return user; 
        }

        #endregion
    }
}
