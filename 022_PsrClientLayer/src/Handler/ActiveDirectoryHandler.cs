/*
 * Client-side wrapper for the directory operations of one session. Almost every method forwards
 * its arguments to Connection.ActiveDirectoryOperations and returns the result unchanged. A few
 * methods do work on the client first. Adding or updating a profile, and checking a connection
 * with a password, encrypt the secrets with the server's public key, which comes from the
 * session's RightHandler through HandlerManager. Picture upload goes through the session's
 * FileHandler, picture download decodes the returned stream into a temporary PNG file, and child
 * listing picks the service call by object type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using AlleRo;
using TorsaRo.RSA;
using TorsaRo;
using PsrServiceClientLayer.Service;
using QuaveVia.PsrService;

namespace PsrClientLayer.Handler
{
    /// <summary>
    /// Has no fields of its own; SessionId and Connection come from HandlerBase.
    /// </summary>
    internal class ActiveDirectoryHandler : HandlerBase
    {
        public ActiveDirectoryHandler(SessionId sessionId, Connection connection) : base(sessionId, connection)
        {
        }

        /// <summary>
        /// Replaces UserPassword and RadiusSecret on the profile with their encryption under the
        /// server public key, each only when it is non-null. The values are overwritten on the
        /// passed profile, so after AddActiveDirectoryProfile or UpdateActiveDirectoryProfile the
        /// caller's profile holds ciphertext, and running this twice on one profile would encrypt
        /// the ciphertext again. A null profile, or one with neither secret set, skips the whole
        /// block and never asks for the key.
        /// </summary>
        private void SetActiveDirectoryProfilePasswords(ref JalrotorActiveDirectoryProfile profile)
        {
            if (profile?.UserPassword != null || profile?.RadiusSecret != null)
            {
                // The key is looked up only when there is something to encrypt. A missing key
                // throws here, so the caller's service call never runs.
                var correspondingServerKey = HandlerManager.GetSession(SessionId).RightHandler.GetServerPublicKey();
                if (correspondingServerKey == null)
                    throw new Exception("AddActiveDirectoryProfile: No Server Key.");

                // One RSA wrapper holding only the public key serves both secrets.
                var rsa = new JalrotorRsa
                {
                    PublicKey = correspondingServerKey
                };

                if (profile?.UserPassword != null)
                    profile.UserPassword = JalrotorEncryption.EncryptWithPublicKey(rsa, profile.UserPassword);
                if (profile?.RadiusSecret != null)
                    profile.RadiusSecret = JalrotorEncryption.EncryptWithPublicKey(rsa, profile.RadiusSecret);
            }
        }

        public JalrotorActiveDirectoryProfile AddActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
            // Encryption must come first, so the service receives the encrypted fields.
            SetActiveDirectoryProfilePasswords(ref profile);

            return Connection.ActiveDirectoryOperations.AddActiveDirectoryProfile(profile);
        }

        public void UpdateActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
            SetActiveDirectoryProfilePasswords(ref profile);

            Connection.ActiveDirectoryOperations.UpdateActiveDirectoryProfile(profile);
        }

        public void DeleteActiveDirectoryProfile(JalrotorActiveDirectoryProfile profile)
        {
            // No encryption here: the profile is sent as given.
            Connection.ActiveDirectoryOperations.DeleteActiveDirectoryProfile(profile);
        }

        public List<JalrotorActiveDirectoryProfile> GetActiveDirectoryProfileList(ListFilter filter)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryProfileList(filter);
        }

        /// <summary>
        /// Chooses how to fetch children from the object's type. Users and organisation units get
        /// an empty list without a server call, groups get their members, and every other type gets
        /// an element search. A null directoryObject throws when ObjectType is read.
        /// </summary>
        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryChildren(Guid profileId, JalrotorActiveDirectoryObject directoryObject)
        {
            switch (directoryObject.ObjectType)
            {
                case JalrotorActiveDirectoryObjectType.User:
                case JalrotorActiveDirectoryObjectType.OrganisationUnit:
                    return new List<JalrotorActiveDirectoryObject>();
                case JalrotorActiveDirectoryObjectType.Group:
                    return Connection.ActiveDirectoryOperations.GetActiveDirectoryMembersOfGroup(profileId, directoryObject.ObjectGuid);
                default:
                    // Wraps the object's Guid in its default hyphenated text form, giving "<GUID="
                    // plus 36 characters plus ">". The search is sent as null and fullSearch as
                    // false.
                    var memberFilter = "<GUID=" + directoryObject.ObjectGuid.ToString() + ">";
                    return Connection.ActiveDirectoryOperations.GetActiveDirectoryElementList(profileId, memberFilter, null, false);
            }
        }

        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryMembersOfGroup(Guid profileId, Guid objectGuid)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryMembersOfGroup(profileId, objectGuid);
        }

        public JalrotorActiveDirectoryObject GetActiveDirectoryElement(Guid profileId, string elementName)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryElement(profileId, elementName);
        }

        public List<JalrotorActiveDirectoryObject> GetActiveDirectoryRootElements(Guid profileId, string cnFilter = null)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryRootElements(profileId, cnFilter);
        }

        public IList<JalrotorActiveDirectoryObject> GetActiveDirectoryElementList(Guid profileId, string elementName, string search = null, bool fullSearch = false)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryElementList(profileId, elementName, search, fullSearch);
        }

        public Guid? CreateActiveDirectoryUser(Guid profileId, Guid parentDirectoryObjectGuid, string userName, string userPassword)
        {
            return Connection.ActiveDirectoryOperations.CreateActiveDirectoryUser(profileId, parentDirectoryObjectGuid, userName, userPassword);
        }

        public Guid? CreateActiveDirectoryOrganizationalUnit(Guid profileId, Guid parentDirectoryObjectGuid, string organizationalUnitName)
        {
            return Connection.ActiveDirectoryOperations.CreateActiveDirectoryOrganizationalUnit(profileId, parentDirectoryObjectGuid, organizationalUnitName);
        }

        public void DeleteActiveDirectoryObject(Guid profileId, Guid directoryObjectGuid)
        {
            Connection.ActiveDirectoryOperations.DeleteActiveDirectoryObject(profileId, directoryObjectGuid);
        }

        public void UpdatePassword(Guid profileId, Guid directoryObjectGuid, string userPassword)
        {
            Connection.ActiveDirectoryOperations.UpdatePassword(profileId, directoryObjectGuid, userPassword);
        }

        public void AddPictureToActiveDirectoryUser(Guid profileId, Guid directoryObjectGuid, string filePath)
        {
            // Order matters: get a handle, upload the file into it, let the service attach the
            // picture by that handle, then close it. If no handle is available (Guid.Empty), the
            // method returns without uploading and without telling the caller.
            var fileHandler = HandlerManager.GetSession(SessionId).FileHandler;

            var fileHandle = fileHandler.GetFileHandle();
            if (fileHandle == Guid.Empty)
                return;

            fileHandler.UploadFile(fileHandle, filePath);
            Connection.ActiveDirectoryOperations.AddPictureToActiveDirectoryUser(profileId, directoryObjectGuid, fileHandle);
            // Reached only after the service call returns; an exception from the upload or the
            // service call leaves this line unreached.
            fileHandler.CloseFileHandle(fileHandle);
        }

        /// <summary>
        /// Returns the path of a new temporary PNG holding the object's picture, or null when the
        /// service stream is empty. The stream is first copied into memory so its length can be
        /// checked and System.Drawing can decode it; data that is not an image makes
        /// Image.FromStream throw. The file gets a fresh Guid name and nothing here deletes it, so
        /// the caller owns it.
        /// </summary>
        public String GetActiveDirectoryObjectPicture(Guid profileId, Guid directoryObjectGuid)
        {
            var format = ImageFormat.Png;
            var fileStream = Connection.ActiveDirectoryOperations.GetActiveDirectoryObjectPicture(profileId, directoryObjectGuid);
            var path = $"{Path.GetTempPath()}\\{Guid.NewGuid()}.png";

            using (var ms = new MemoryStream())
            {
                fileStream.CopyTo(ms);
                if (ms.Length == 0)
                    return null;

                var img = Image.FromStream(ms);
                img.Save(path, format);
                return path;
            }
        }

        public JalrotorActiveDirectoryUser GetActiveDirectoryUser(Guid profileId, Guid directoryObjectGuid)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryUser(profileId, directoryObjectGuid);
        }

        public JalrotorActiveDirectoryGroup GetActiveDirectoryGroup(Guid profileId, Guid directoryObjectGuid)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectoryGroup(profileId, directoryObjectGuid);
        }

        /// <summary>
        /// With a password, builds a throwaway profile only so SetActiveDirectoryProfilePasswords
        /// can encrypt it. RadiusSecret stays null, so only the password is encrypted and the other
        /// values pass through unchanged. Without a password, null is sent in its place.
        /// </summary>
        public bool CheckActiveDirectoryConnection(Guid profileId, string domainName, string userName, bool useSsl, byte[] userPassword = null)
        {
            if (userPassword != null)
            {
                var currentProfile = new JalrotorActiveDirectoryProfile
                {
                    Id = profileId,
                    UserDomain = domainName,
                    UserName = userName,
                    UserPassword = userPassword,
                    UseSsl = useSsl
                };
                SetActiveDirectoryProfilePasswords(ref currentProfile);

                return Connection.ActiveDirectoryOperations.CheckActiveDirectoryConnection(currentProfile.Id, currentProfile.UserDomain, currentProfile.UserName, currentProfile.UseSsl, currentProfile.UserPassword);
            }

            return Connection.ActiveDirectoryOperations.CheckActiveDirectoryConnection(profileId, domainName, userName, useSsl, null);
        }

        /// <summary>
        /// Unlike the profile methods, this does no encryption: the bytes reach the service exactly
        /// as the caller passed them.
        /// </summary>
        public bool CheckCurrentActiveDirectoryCredentials(byte[] encryptedPassword)
        {
            return Connection.ActiveDirectoryOperations.CheckCurrentActiveDirectoryCredentials(encryptedPassword);
        }

        /// <summary>
        /// GenerateActiveDirectorySummaryDetails, GetActiveDirectorySummaryDetails,
        /// ImportActiveDirectory and SyncActiveDirectory all take an int tokenIdentity and pass it
        /// on untouched. This handler keeps no link between those calls itself.
        /// </summary>
        public void GenerateActiveDirectorySummaryDetails(Guid profileId, List<JalrotorActiveDirectoryObject> importObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, int tokenIdentity, bool withSyncInfo)
        {
            Connection.ActiveDirectoryOperations.GenerateActiveDirectorySummaryDetails(profileId, importObjects, excludeItems, parentOrganisationUnitId, tokenIdentity, withSyncInfo);
        }

        public IList<JalrotorActiveDirectoryItem> GetActiveDirectorySummaryDetails(int tokenIdentity)
        {
            return Connection.ActiveDirectoryOperations.GetActiveDirectorySummaryDetails(tokenIdentity);
        }

        public void ImportActiveDirectory(Guid profileId, List<JalrotorActiveDirectoryObject> newActiveDirectoryObjects, List<Guid> excludeItems, Guid parentOrganisationUnitId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity)
        {
            Connection.ActiveDirectoryOperations.ImportActiveDirectory(profileId, newActiveDirectoryObjects, excludeItems, parentOrganisationUnitId, newUsersType, tokenIdentity);
        }

        public void SyncActiveDirectory(Guid profileId, JalrotorOrganisationUnitUserType newUsersType, int tokenIdentity)
        {
            Connection.ActiveDirectoryOperations.SyncActiveDirectory(profileId, newUsersType, tokenIdentity);
        }

        /// <summary>
        /// This and the remaining methods forward their arguments unchanged and add no checks of
        /// their own.
        /// </summary>
        public List<JalrotorActiveDirectoryObject> GetSpecificActiveDirectoryElements(Guid profileId, List<Guid> objectGuids)
        {
            return Connection.ActiveDirectoryOperations.GetSpecificActiveDirectoryElements(profileId, objectGuids);
        }

        public void ChangeActiveDirectoryDatasMasterKeyProfile(Guid dataId, Guid newProfileId)
        {
            Connection.ActiveDirectoryOperations.ChangeActiveDirectoryDatasMasterKeyProfile(dataId, newProfileId);
        }

        public void ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(Guid dataId, Guid newProfileId)
        {
            Connection.ActiveDirectoryOperations.ChangeActiveDirectoryDatasProfileFromMasterKeyToEndToEnd(dataId, newProfileId);
        }

        public void LegitimateProfileMasterKeyUserAndAdditionalLegitimates(Guid dataId)
        {
            Connection.ActiveDirectoryOperations.LegitimateProfileMasterKeyUserAndAdditionalLegitimates(dataId);
        }

        public bool CanImportInto(Guid organisationUnitId)
        {
            return Connection.ActiveDirectoryOperations.CanImportInto(organisationUnitId);
        }

        public bool IsProfileInMasterKeyMode(Guid profileId)
        {
            return Connection.ActiveDirectoryOperations.IsProfileInMasterKeyMode(profileId);
        }
    }
}
