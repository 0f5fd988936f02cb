/*
 * Exposes Active Directory tasks as plain methods: profile management, directory browsing and
 * lookup, user and organizational-unit creation, password and picture updates, connection and
 * credential checks, import and sync, and master-key profile changes. Every method builds a lambda
 * that calls the like-named operation on the argument `x` and hands it to the shared
 * `Service.Connection.PsrServiceOperation`. That call's result, if any, is returned unchanged. The
 * class holds no state besides the connection, so values that link calls, such as a profile id or
 * token, must be carried by the caller. Only `CanImportInto` and `IsProfileInMasterKeyMode` add
 * logic of their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlleRo;
using QuaveVia.PsrService;

namespace PsrServiceClientLayer.ServiceOperations
{
    /// <summary>
    /// Thin client-side facade: apart from two `Guid.Empty` shortcuts and one catch, it adds no
    /// validation, caching or retries, so exceptions from `PsrServiceOperation` reach the caller.
    /// </summary>
    public class ActiveDirectoryOperations
    {
        /// <summary>
        /// The one connection used by all methods, so they all share its session and behaviour; it
        /// is set once in the constructor and never replaced.
        /// </summary>
        private readonly Service.Connection _connection;

	    /// <summary>
	    /// The connection is stored without a null check, so a null value only fails later, as a
	    /// `NullReferenceException` on the first operation call.
	    /// </summary>
	    public ActiveDirectoryOperations(Service.Connection connection)
	    {
		    _connection = connection;
	    }

        /// <summary>
        /// Returns whatever profile the service call yields. The `profile` argument is not updated
        /// here, so callers should use the returned object.
        /// </summary>
        public JalrotorActiveDirectoryProfile AddActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
            return
                _connection.PsrServiceOperation(x => x.AddActiveDirectoryProfile(profile));
        }

        public void UpdateActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
            _connection.PsrServiceOperation(x => x.UpdateActiveDirectoryProfile(profile));
        }

        public void DeleteActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
			_connection.PsrServiceOperation(x => x.DeleteActiveDirectoryProfile(profile));
        }

        public List<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter)
        {
			return
				_connection.PsrServiceOperation(x => x.GetActiveDirectoryProfileList(filter));
        }

        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryMembersOfGroup(Guid profileId, Guid objectGuid)
        {
			return
				_connection.PsrServiceOperation(x => x.GetActiveDirectoryMembersOfGroup(profileId, objectGuid));
        }

        public JalrotorActiveDirectoryObject GetActiveDirectoryElement(Guid profileId, string elementName)
        {
			return
				_connection.PsrServiceOperation(x => x.GetActiveDirectoryElement(profileId, elementName));
        }

        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryRootElements(Guid profileId, string cnFilter)
        {
			return
				_connection.PsrServiceOperation(x => x.GetActiveDirectoryRootElements(profileId, cnFilter));
        }

        /// <summary>
        /// `search` defaults to null and `fullSearch` to false. Both are forwarded exactly as
        /// given, so filtering behaviour is decided by the service operation, not here.
        /// </summary>
        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryElementList(Guid profileId,
            string elementName, string search = null, bool fullSearch = false)
        {
			return
				_connection.PsrServiceOperation(x => x.GetActiveDirectoryElementList(profileId, elementName, search, fullSearch));
        }

        /// <summary>
        /// The nullable `Guid` result is passed through unchanged, so callers must handle a null
        /// value themselves. The same applies to `CreateActiveDirectoryOrganizationalUnit`.
        /// </summary>
        public Guid? CreateActiveDirectoryUser(Guid profileId, Guid parentDirectoryObjectGuid, string userName, string userPassword)
        {
			return
				_connection.PsrServiceOperation(x => x.CreateActiveDirectoryUser(profileId, parentDirectoryObjectGuid, userName, userPassword));
        }

        public Guid? CreateActiveDirectoryOrganizationalUnit(Guid profileId, Guid parentDirectoryObjectGuid, string organizationalUnitName)
        {
			return
				_connection.PsrServiceOperation(x => x.CreateActiveDirectoryOrganizationalUnit(profileId, parentDirectoryObjectGuid, organizationalUnitName));
        }

        public void DeleteActiveDirectoryObject(Guid profileId, Guid directoryObjectGuid)
        {
			_connection.PsrServiceOperation(x => x.DeleteActiveDirectoryObject(profileId, directoryObjectGuid));
        }

        public void UpdatePassword(Guid profileId, Guid directoryObjectGuid, string userPassword)
        {
			_connection.PsrServiceOperation(x => x.UpdatePassword(profileId, directoryObjectGuid, userPassword));
        }

        public void AddPictureToActiveDirectoryUser(Guid profileId, Guid directoryObjectGuid, Guid fileHandle)
        {
			_connection.PsrServiceOperation(x => x.AddPictureToActiveDirectoryUser(profileId, directoryObjectGuid, fileHandle));
        }

        /// <summary>
        /// The `Stream` is returned as received. This method neither reads, rewinds nor disposes
        /// it, so handling it is left to the caller.
        /// </summary>
        public Stream GetActiveDirectoryObjectPicture(Guid profileId, Guid directoryObjectGuid)
        {
            return _connection.PsrServiceOperation(x => x.GetActiveDirectoryObjectPicture(profileId, directoryObjectGuid));
        }

        public JalrotorActiveDirectoryUser GetActiveDirectoryUser(Guid profileId, Guid directoryObjectGuid)
        {
            return _connection.PsrServiceOperation(x => x.GetActiveDirectoryUser(profileId, directoryObjectGuid));
        }

        public JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(Guid profileId, Guid directoryObjectGuid)
        {
            return _connection.PsrServiceOperation(x => x.GetActiveDirectoryGroup(profileId, directoryObjectGuid));
        }



        /// <summary>
        /// `userPassword` is optional and defaults to null. It is forwarded as is together with the
        /// other arguments, and the bool result comes straight from the service call.
        /// </summary>
        public bool CheckActiveDirectoryConnection(Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword = null)
        {
			return _connection.PsrServiceOperation(x => x.CheckActiveDirectoryConnection(profileId, domainName, userName, useSsl, userPassword));
        }

        public bool CheckCurrentActiveDirectoryCredentials(byte[] encryptedPassword)
        {
			return _connection.PsrServiceOperation(x => x.CheckCurrentActiveDirectoryCredentials(encryptedPassword));
        }

        /// <summary>
        /// Returns nothing. The same int `tokenIdentity` parameter also appears in
        /// `GetActiveDirectorySummaryDetails`, `ImportActiveDirectory` and `SyncActiveDirectory`.
        /// Because this class keeps no state between calls, the caller must supply the matching
        /// value to each of them.
        /// </summary>
        public void GenerateActiveDirectorySummaryDetails(Guid profileId, List<JalrotorActiveDirectoryObject> importObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo)
        {
			_connection.PsrServiceOperation(x => x.GenerateActiveDirectorySummaryDetails(profileId, importObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo));
        }

        public IList<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails(int tokenIdentity)
        {
            return
				_connection.PsrServiceOperation(x => x.GetActiveDirectorySummaryDetails(tokenIdentity));
        }

        public void ImportActiveDirectory(Guid profileId, List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity)
        {
			_connection.PsrServiceOperation(x => x.ImportActiveDirectory(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity));
        }

        public void SyncActiveDirectory(Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity)
        {
			_connection.PsrServiceOperation(x => x.SyncActiveDirectory(profileId, newUsersType, tokenIdentity));
        }

        public List<JalrotorActiveDirectoryObject> GetSpecificActiveDirectoryElements(Guid profileId,
            List<Guid> objectGuids)
        {
			return
				_connection.PsrServiceOperation(x => x.GetSpecificActiveDirectoryElements(profileId, objectGuids));
        }

        public void ChangeActiveDirectoryDatasMasterKeyProfile(Guid dataId, Guid newProfileId)
        {
            _connection.PsrServiceOperation(x => x.ChangeActiveDirectoryDatasMasterKeyProfile(dataId, newProfileId));
        }

        public void ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(Guid dataId, Guid newProfileId)
        {
            _connection.PsrServiceOperation(x => x.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(dataId, newProfileId));
        }

        public void LegitimateProfileMasterKeyUserAndAdditionalLegitimates(Guid dataId)
        {
            _connection.PsrServiceOperation(x => x.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(dataId));
        }

        /// <summary>
        /// Answers with a bool instead of throwing. `Guid.Empty` gives true with no service call.
        /// Any other id gives true when `CanImportIntoOu` completes and false when it throws.
        /// </summary>
        public bool CanImportInto(Guid organisationUnitId)
        {
            // Short-circuit: an empty id is accepted locally and never sent to the service.
            if (organisationUnitId == Guid.Empty) return true;
            try
            {
                // The operation's result, if any, is ignored; only whether the call throws decides
                // the answer.
                _connection.PsrServiceOperation(x => x.CanImportIntoOu(organisationUnitId));
                return true;
            }
            catch 
            {
                // The bare catch handles every exception type, so a failed connection also yields
                // false, the same as a refused unit.
                return false;
            } //not allowed here
        }

        /// <summary>
        /// Example: `Guid.Empty` gives false without contacting the service, while any other id
        /// returns the service's answer unchanged.
        /// </summary>
        public bool IsProfileInMasterKeyMode(Guid profileId)
        {
            if (profileId == Guid.Empty) return false;
            return _connection.PsrServiceOperation(x => x.IsProfileInMasterKeyMode(profileId));
        }

        /// <summary>
        /// Takes no arguments and returns nothing, so success is only signalled by the absence of
        /// an exception. `SetProfilesLastRun` below works the same way.
        /// </summary>
        public void UnlockAllActiveDirectoryProfiles()
        {
            _connection.PsrServiceOperation(x => x.UnlockAllActiveDirectoryProfiles());
        }

        public void SetProfilesLastRun()
        {
            _connection.PsrServiceOperation(x => x.SetProfilesLastRun());
        }

        
	}

}
