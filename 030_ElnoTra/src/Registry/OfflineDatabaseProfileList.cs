/*
 * Keeps the current Windows user's offline database profiles in the registry under HKCU.
 * OfflineDatabaseProfileList holds the decoded database names and the OfflineDatabaseProfile
 * entries. LoadFromRegistry builds the list, AddProfile and the delete methods change it, and
 * SaveToRegistry writes names and profiles back. AddProfile only changes memory, while most delete
 * paths save or remove subkeys themselves. Each profile lives in a subkey named by a PBKDF2 hash
 * of password, user name and database name, so finding one needs the password. GetConnection finds
 * the profile by that hash, decrypts the stored user key with a key derived from the password and
 * a device-information hash, and opens the database.
 */
using Microsoft.Win32;
using TorsaRo;
using TorsaRo.PBKDF2;
using JalrotorExceptionLib;
using WelroDex;
using PsrLicenseLib;
using PrisaRio;
using PelreTec;
using PelreTec.Structure;
using AlleLio.Language;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Text;

namespace ElnoTra.Registry
{
    /// <summary>
    /// Thrown by GetConnection when TimedEncryption.Decrypt returns null, which the code treats as
    /// the offline usage time having run out.
    /// </summary>
    public class MtoExpiredException : JalrotorException
    {
        public MtoExpiredException(string errorMessage) : base(errorMessage)
        {
        }

        /// <summary>
        /// Serialization constructor, so the exception can be rebuilt when it is deserialized.
        /// </summary>
        public MtoExpiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public class OfflineDatabaseProfileList : OmEntityINPC
    {
        #region Konstanten

        /// <summary>
        /// Registry key below the product key. It holds the encoded name list and the last-used
        /// values, and each profile is one child subkey of it.
        /// </summary>
        private const string RegistryCategory = "OfflineMode";
        /// <summary>
        /// Value that stores the database names as Base64 of their UTF-8 bytes, joined by ';'.
        /// </summary>
        private const string RegKeyDatabaseNames = "DatabaseNames";

        #endregion Konstanten

        /// <summary>
        /// Restored by LoadFromRegistry and written by SaveToRegistry; no other member of the class
        /// reads them.
        /// </summary>
        public string LastDatabaseName { get; set; }
        public string LastUserName { get; set; }

        /// <summary>
        /// GetProfile, GetConnection and DeleteDatabaseName compare against these names ignoring
        /// case, while AddProfile checks membership with a case-sensitive Contains.
        /// </summary>
        public ObservableCollection<string> DatabaseNames { get; }
            = new ObservableCollection<string>();

        /// <summary>
        /// AddProfile keeps at most one entry per DbNameHash by removing an existing one before
        /// adding.
        /// </summary>
        public ObservableCollection<OfflineDatabaseProfile> DatabaseProfiles { get; }
            = new ObservableCollection<OfflineDatabaseProfile>();

        /// <summary>
        /// Private, so instances come from LoadFromRegistry, which passes names already decoded and
        /// de-duplicated and profiles already filtered.
        /// </summary>
        private OfflineDatabaseProfileList(IEnumerable<string> dbNames, IEnumerable<OfflineDatabaseProfile> profiles)
        {
            foreach (string dbName in dbNames)
            {
                DatabaseNames.Add(dbName);
            }

            foreach (OfflineDatabaseProfile profile in profiles)
            {
                DatabaseProfiles.Add(profile);
            }
        }

        #region Helferfunktionen (Datenbanknamen)

        /// <summary>
        /// Reverses the encoding of SaveToRegistry: splits on ';' and Base64-decodes each part as
        /// UTF-8. Blank parts, parts that decode to blank text and parts that are not valid Base64
        /// (FormatException is caught) are skipped. For example, two valid parts, one empty part
        /// and one malformed part give two names. Null or blank input gives an empty list.
        /// </summary>
        private static List<string> DecodeDbNames(string encodedDbNamesString)
        {
            var decoded = new List<string>();

            if (!string.IsNullOrWhiteSpace(encodedDbNamesString))
            {
                foreach (string current in encodedDbNamesString.Split(';'))
                {
                    if (!string.IsNullOrWhiteSpace(current))
                    {
                        try
                        {
                            string currentDecoded
                                = Encoding.UTF8.GetString(Convert.FromBase64String(current));
                            if (!string.IsNullOrWhiteSpace(currentDecoded))
                            {
                                decoded.Add(currentDecoded);
                            }
                        }
                        catch (FormatException)
                        {

                        }
                    }
                }
            }

            return decoded;
        }

        /// <summary>
        /// Deletes every profile whose ProfileId equals userId, across all database names, by
        /// removing its registry subtree and its list entry. It then saves. With a null or empty
        /// userId nothing is deleted, but the list is still saved.
        /// </summary>
        private void DeleteProfile(string dbName, Guid? userId = null)
        {
            // If for a specific Guid => Delete
            if (userId != null && userId != Guid.Empty)
            {
                // The same key that LoadFromRegistry reaches as product key plus RegistryCategory;
                // each profile is a subkey there named by its DbNameHash.
                string userRegKey = @"SOFTWARE\FENRANO\Password Safe and Repository 8\OfflineMode";

                using (var mtoReg = new IxleTia.JalrotorRegistry(Microsoft.Win32.Registry.CurrentUser, userRegKey))
                {
                    // ToArray takes a snapshot of the matches, so removing from DatabaseProfiles
                    // inside the loop does not break the enumeration.
                    foreach (OfflineDatabaseProfile toRemove in DatabaseProfiles
                        .Where(p => p.ProfileId == userId.Value).ToArray())
                    {
                        mtoReg.DeleteSubkeyTree(toRemove.DbNameHash);
                        DatabaseProfiles.Remove(toRemove);
                    }
                }
            }

            // The subtrees must be deleted explicitly beforehand, because SaveToRegistry only
            // creates or overwrites profile subkeys and never removes them.
            SaveToRegistry();
        }
        #endregion Helferfunktionen (Datenbanknamen)

        #region Helferfunktion (Kennwortbasierter Schlüssel)

        /// <summary>
        /// Derives the key that encrypts and decrypts the stored user key. It runs PBKDF2 over the
        /// password for 29274 iterations, salted with the UTF-8 bytes of a device-information hash
        /// string. A different device hash gives a different key, so AddProfile and GetConnection
        /// agree only when both the password and the hash match.
        /// </summary>
        public static byte[] GetUserKeyPassword(byte[] userPassword)
        {
            var sysHash = new SystemInfoHash();
            string hashString = sysHash.FillSystemInfoHash(SystemInfoHashTypes.Devices);

            byte[] salt = Encoding.UTF8.GetBytes(hashString);

            // A salt shorter than 8 bytes is padded with zeros to 8; for example, a 5-byte hash
            // string becomes its 5 bytes followed by 3 zero bytes. Longer salts are used
            // unchanged.
            if (salt.Length < 8)
            {
                byte[] saltFilled = new byte[8];
                for (int i = 0; i < salt.Length; ++i)
                {
                    saltFilled[i] = salt[i];
                }

                salt = saltFilled;
            }

            using (var pbkdf = new JalrotorPbkdf2(userPassword, salt, 29274))
            {
                return pbkdf.Key;
            }
        }
        #endregion Helferfunktion (Kennwortbasierter Schlüssel)

        #region Helferfunktion (Datenbankprofil)

        /// <summary>
        /// Builds the profile lookup key with PBKDF2: the input is the password bytes followed by
        /// the UTF-8 user name, the salt is the SHA-256 of the UTF-8 database name, and it runs
        /// 100000 iterations; the result is returned as Base64. The same inputs always give the
        /// same string, which is also the profile's registry subkey name, so any change to this
        /// derivation leaves existing profiles unreachable. The database name enters the hash
        /// case-sensitively.
        /// </summary>
        private string GetUserNameDbNameHash(
            string dbName, string username, byte[] userPassword)
        {
            using (HashAlgorithm sha256 = HashAlgorithm.Create("sha256"))
            {
                var dbNameHash = sha256.ComputeHash(Encoding.UTF8.GetBytes(dbName));
                var pbkdf2 = new JalrotorPbkdf2(
                    userPassword.Concat(Encoding.UTF8.GetBytes(username)).ToArray(),
                    dbNameHash,
                    100000);
                return Convert.ToBase64String(pbkdf2.Key);
            }
        }

        /// <summary>
        /// Returns the profile matching this database, user name and password, or null when no hash
        /// matches. It throws SecurityTokenException when dbName is not among DatabaseNames,
        /// ignoring case. Unlike GetConnection, it does not retry with an empty user name.
        /// </summary>
        public OfflineDatabaseProfile GetProfile(string dbName, string username, byte[] userPassword)
        {
            string hash = GetUserNameDbNameHash(dbName, username, userPassword);

            if (!DatabaseNames.Any(d => d.Equals(dbName, StringComparison.CurrentCultureIgnoreCase)))
            {
                throw new SecurityTokenException(
                    string.Format(OfflineDatabaseProfileListResource.DBNotFound, dbName));
            }

            return DatabaseProfiles.FirstOrDefault(p => p.DbNameHash == hash);
        }

        /// <summary>
        /// Matches on ProfileId and an exact, case-sensitive DbName, and needs no password.
        /// </summary>
        public List<OfflineDatabaseProfile> GetAllProfilesForUser(Guid userId, string dbName)
        {
            return DatabaseProfiles.Where(x => x.ProfileId == userId && x.DbName == dbName).ToList();
        }

        /// <summary>
        /// Creates a profile whose user key is encrypted by TimedEncryption, using the key derived
        /// from the password and the given offlineDbLockTimeout. It registers dbName and replaces
        /// any profile with the same hash. Only memory changes, so SaveToRegistry must follow for
        /// the profile to persist.
        /// </summary>
        public OfflineDatabaseProfile AddProfile(
            string dbConnectionString,
            string dbDirectory,
            string dbName,
            Guid userId,
            string username,
            OmUserKey userKey,
            byte[] userPassword,
            TimeSpan offlineDbLockTimeout)
        {
            string hash = GetUserNameDbNameHash(dbName, username, userPassword);
            byte[] userKeyLegacyBytes = userKey.ToByteArray();
            var profile = new OfflineDatabaseProfile(hash, userId)
            {
                ConnectionString = dbConnectionString,
                DbDirectory = dbDirectory,
                EncryptedBase64UserKey = Convert.ToBase64String(
                    TimedEncryption.Encrypt(
                        userKeyLegacyBytes, GetUserKeyPassword(userPassword),
                        offlineDbLockTimeout)),
                DbName = dbName,
            };

            // Add or update database name
            if (!DatabaseNames.Contains(dbName))
                DatabaseNames.Add(dbName);

            // Replacing by hash means that adding the same database, user name and password again
            // overwrites the old profile. A different password gives a different hash, and so a
            // second profile.
            if (DatabaseProfiles.Any(p => p.DbNameHash == profile.DbNameHash))
                DatabaseProfiles.Remove(DatabaseProfiles.First(p => p.DbNameHash == profile.DbNameHash));

            DatabaseProfiles.Add(profile);

            return profile;
        }

        /// <summary>
        /// Deletes each of the user's profiles for dbName with save set to false. The registry
        /// subtrees go at once, but SaveToRegistry is not called here.
        /// </summary>
        public void DeleteAllProfilesForUser(Guid userId, string dbName)
        {
            // ToList copies the matches first, because DeleteProfile removes entries from
            // DatabaseProfiles.
            foreach (OfflineDatabaseProfile profile
                in DatabaseProfiles.Where(x => x.ProfileId == userId && x.DbName == dbName).ToList())
            {
                DeleteProfile(profile, false);
            }
        }

        /// <summary>
        /// Removes the registry subtree and the list entry only if DatabaseProfiles contains this
        /// profile under the type's equality. When save is true the list is saved even if nothing
        /// was removed.
        /// </summary>
        public void DeleteProfile(OfflineDatabaseProfile profile, bool save = true)
        {
            if (DatabaseProfiles.Contains(profile))
            {
                string userRegKey = @"SOFTWARE\FENRANO\Password Safe and Repository 8\OfflineMode";
                using (var mtoReg = new IxleTia.JalrotorRegistry(Microsoft.Win32.Registry.CurrentUser, userRegKey))
                {
                    mtoReg.DeleteSubkeyTree(profile.DbNameHash);
                    DatabaseProfiles.Remove(profile);
                }
            }

            if (save)
            {
                SaveToRegistry();
            }
        }

        /// <summary>
        /// Compares each profile's DbName exactly and case-sensitively.
        /// </summary>
        public bool DoesAnyProfileHaveDatabaseName(string dbName)
        {
            return DatabaseProfiles.Any(dbProfile => dbProfile.DbName == dbName);
        }

        /// <summary>
        /// Removes every entry equal to dbName ignoring case, then saves. Profiles stored for that
        /// database are left in place.
        /// </summary>
        public void DeleteDatabaseName(string dbName)
        {
            foreach (string current in DatabaseNames.Where(
                p => p.Equals(dbName, StringComparison.CurrentCultureIgnoreCase)).ToArray())
            {
                DatabaseNames.Remove(current);
            }

            SaveToRegistry();
        }

        /// <returns>Gets Return Value, when a user Profile was deleted!</returns>
        public bool DeleteProfile(string dbName, string username, byte[] userPassword)
        {
            // GetProfile throws for an unknown database name. A null result returns false.
            // Otherwise the private overload deletes by the profile's ProfileId and saves.
            OfflineDatabaseProfile profile = GetProfile(dbName, username, userPassword);

            if (profile == null)
            {
                return false;
            }

            // Deletion goes by ProfileId, so the same user's profiles for other databases are
            // removed as well.
            DeleteProfile(dbName, profile?.ProfileId);
            return true;
        }

        /// <summary>
        /// Opens the offline database for these credentials. It checks the name, finds the profile
        /// by hash (falling back to the empty-user-name hash), decrypts and rebuilds the user key,
        /// and passes it to OmDatabase.GetConnection with the profile's connection string and
        /// directory. Any failure throws. An unknown name, no matching profile, or an empty or
        /// unconvertible key raises SecurityTokenException. A null decryption result raises
        /// MtoExpiredException.
        /// </summary>
        public OmConnectionBase GetConnection(string dbName, string username, byte[] userPassword)
        {
            string hash = GetUserNameDbNameHash(dbName, username, userPassword);

            if (!DatabaseNames.Any(d => d.Equals(dbName, StringComparison.CurrentCultureIgnoreCase)))
            {
                throw new SecurityTokenException(
                    string.Format(OfflineDatabaseProfileListResource.DBNotFound, dbName));
            }

            OfflineDatabaseProfile profile = DatabaseProfiles.FirstOrDefault(p => p.DbNameHash == hash);

            if (profile == null)
            {
                // check old dbname hashes sha256 because we get the hash from old versions with password in hash.
                // dbname and username only and now dbname and cryptic userpassword.
                hash = GetUserNameDbNameHash(dbName, string.Empty, userPassword);

                profile = DatabaseProfiles.FirstOrDefault(p => p.DbNameHash == hash);

                if (profile == null)
                {
                    throw new SecurityTokenException(OfflineDatabaseProfileListResource.WrongUsernameOrPassword);
                }
            }

            if (string.IsNullOrWhiteSpace(profile.EncryptedBase64UserKey))
            {
                throw new SecurityTokenException(OfflineDatabaseProfileListResource.UserKeyIsEmpty);
            }

            // Uses the same password-derived key as AddProfile, so decryption needs both the same
            // password and the same device-information hash.
            byte[] userKeyBytes = TimedEncryption.Decrypt(
                Convert.FromBase64String(profile.EncryptedBase64UserKey),
                GetUserKeyPassword(userPassword));

            if (userKeyBytes == null)
            {
                throw new MtoExpiredException(OfflineDatabaseProfileListResource.UsageTimeExpired);
            }

            OmUserKey userKey = OmUserKey.FromByteArray(userKeyBytes);

            if (userKey == null)
            {
                throw new SecurityTokenException(OfflineDatabaseProfileListResource.UserKeyIsEmptyAfterConversion);
            }

            // Only Id is set. The object is passed by ref, so OmDatabase.GetConnection may assign
            // it.
            var tmpUnitUser = new OmOrganisationUnitUser { Id = profile.ProfileId };

            return OmDatabase.GetConnection(profile.ConnectionString, profile.DbDirectory, ref tmpUnitUser, userKey, false, true);
        }

        #endregion Helferfunktion (Datenbankprofil)

        #region Serialisierung

        /// <summary>
        /// Builds the list from HKCU. It reads the encoded names and last-used values from
        /// RegistryCategory, decodes and de-duplicates the names, then reads each subkey of that
        /// category as one profile. A names value that is not a string counts as empty. When the
        /// category key is missing, only the names are returned, without last-used values.
        /// </summary>
        public static OfflineDatabaseProfileList LoadFromRegistry()
        {
            var reg = new IxleTia.JalrotorRegistry(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\FENRANO\Password Safe and Repository 8");

            var rawDbNames = reg.ReadValue(RegistryCategory, RegKeyDatabaseNames);
            string lastDatabaseName = reg.ReadValue(RegistryCategory, "LastDatabaseName") as string;
            string lastUserName = reg.ReadValue(RegistryCategory, "LastUserName") as string;
            // Distinct compares exactly, so names that differ only in case are both kept.
            IEnumerable<string> dbNames = DecodeDbNames(rawDbNames is string ? rawDbNames as string : string.Empty).Distinct();

            var profiles = new List<OfflineDatabaseProfile>();
            using (RegistryKey profilesRegKey = reg.GetSubkey(RegistryCategory))
            {
                if (profilesRegKey == null)
                {
                    return new OfflineDatabaseProfileList(dbNames, profiles);
                }

                // load profiles
                foreach (string current in profilesRegKey.GetSubKeyNames())
                {
                    using (RegistryKey profileRegKey =
                            profilesRegKey.OpenSubKey(current, RegistryRights.ExecuteKey))
                    {
                        // The subkey name becomes DbNameHash. Profiles without a parsable Guid or
                        // without an encrypted key are dropped below, so they are not loaded.
                        var nextProfile = new OfflineDatabaseProfile(profileRegKey, current);
                        if (nextProfile.ProfileId == Guid.Empty)
                            continue;

                        if (string.IsNullOrWhiteSpace(nextProfile.EncryptedBase64UserKey))
                            continue;

                        profiles.Add(nextProfile);
                    }
                }
            }

            return new OfflineDatabaseProfileList(dbNames, profiles)
            {
                LastDatabaseName = lastDatabaseName,
                LastUserName = lastUserName
            };
        }

        /// <summary>
        /// Writes the names as Base64 of their UTF-8 bytes joined by ';', the form DecodeDbNames
        /// reads. Base64 never contains ';', so names that contain semicolons survive the round
        /// trip. It then writes the last-used values and one subkey per profile, named by
        /// DbNameHash. Existing subkeys are overwritten value by value and never removed here.
        /// </summary>
        public void SaveToRegistry()
        {
            string dbNamesEncoded = string.Join(
                ";", DatabaseNames.Select(n => Convert.ToBase64String(Encoding.UTF8.GetBytes(n))));
            var reg = new IxleTia.JalrotorRegistry(Microsoft.Win32.Registry.CurrentUser, @"SOFTWARE\FENRANO\Password Safe and Repository 8");

            reg.WriteValue(RegistryCategory, RegKeyDatabaseNames, dbNamesEncoded);
            reg.WriteValue(RegistryCategory, "LastDatabaseName", LastDatabaseName);
            reg.WriteValue(RegistryCategory, "LastUserName", LastUserName);

            using (RegistryKey profilesRegKey = reg.WriteSubkey(RegistryCategory))
            {
                foreach (OfflineDatabaseProfile p in DatabaseProfiles.ToArray())
                {
                    using (RegistryKey profileRegKey = profilesRegKey.CreateSubKey(p.DbNameHash))
                    {
                        p.SaveProfile(profileRegKey);
                    }
                }
            }
        }

        #endregion Serialisierung
    }

    /// <summary>
    /// One stored profile. ProfileId and DbNameHash are fixed at construction; the other values are
    /// change-notifying properties that SaveProfile writes and the registry constructor reads.
    /// </summary>
    public class OfflineDatabaseProfile : OmEntityINPC
    {
        /// <summary>
        /// Used by AddProfile, which sets the remaining properties through an object initializer.
        /// </summary>
        public OfflineDatabaseProfile(string dbNameHash, Guid profileId)
        {
            ProfileId = profileId;
            DbNameHash = dbNameHash;
        }

        #region Konstanten

        /// <summary>
        /// Value names inside a profile subkey; SaveProfile and the registry constructor must use
        /// the same names.
        /// </summary>
        private const string RegKeyNameGuid = "Guid";
        private const string RegKeyNameUsrKey = "UserKeyEncrypted";
        private const string RegKeyNameConStr = "ConnectionString";
        private const string RegKeyNameDbDir = "DatabaseDirectory";
        private const string RegKeyNameDbName = "DatabaseName";


        #endregion Konstanten

        #region Eigenschaften

        private string _encryptedBase64UserKey;
        private string _connectionString;
        private string _dbDirectory;
        private string _dbName;

        public Guid ProfileId { get; }
        /// <summary>
        /// Also the name of this profile's registry subkey.
        /// </summary>
        public string DbNameHash { get; }

        public string EncryptedBase64UserKey
        {
            get { return _encryptedBase64UserKey; }
            set { SetProperty(ref _encryptedBase64UserKey, value); }
        }

        public string ConnectionString
        {
            get { return _connectionString; }
            set { SetProperty(ref _connectionString, value, RegKeyNameConStr); }
        }

        public string DbDirectory
        {
            get { return _dbDirectory; }
            set { SetProperty(ref _dbDirectory, value); }
        }

        public string DbName
        {
            get { return _dbName; }
            set { SetProperty(ref _dbName, value); }
        }

        #endregion Eigenschaften

        #region Serialisierung

        /// <summary>
        /// Reads a profile from its subkey. A missing or unparsable Guid leaves ProfileId as
        /// Guid.Empty, which LoadFromRegistry discards. Fields are assigned directly, so no change
        /// notifications fire.
        /// </summary>
        internal OfflineDatabaseProfile(RegistryKey regNode, string nodeName)
        {
            ProfileId = Guid.Empty;
            string profileIdValueString = GetRegValue(regNode, RegKeyNameGuid, string.Empty);

            if (Guid.TryParse(profileIdValueString, out Guid profileId))
            {
                ProfileId = profileId;
            }

            DbNameHash = nodeName;
            _encryptedBase64UserKey = GetRegValue(regNode, RegKeyNameUsrKey, string.Empty);
            _connectionString = GetRegValue(regNode, RegKeyNameConStr, string.Empty);
            _dbDirectory = GetRegValue(regNode, RegKeyNameDbDir, string.Empty);
            _dbName = GetRegValue(regNode, RegKeyNameDbName, string.Empty);
        }

        /// <summary>
        /// Returns the value when it exists and is of type T. Otherwise it reports an error trace
        /// and returns defaultValue; for example, a DWORD value read with T as string gives the
        /// default, because the registry returns it as an int.
        /// </summary>
        private static T GetRegValue<T>(RegistryKey regNode, string keyName, T defaultValue)
        {
            object value = regNode.GetValue(keyName);

            if (value == null)
            {
                PsrTrace.ReportMessage(null,
                    "RegKey " + regNode.Name + " has no value " + keyName,
                        EscalationLevels.ErrorMessage, PsrTraceCategories.Options);

                return defaultValue;
            }

            if (!(value is T))
            {
                PsrTrace.ReportMessage(null,
                    "RegKey " + regNode.Name + "\\" + keyName + " is not of type " + typeof(T).Name,
                        EscalationLevels.ErrorMessage, PsrTraceCategories.Options);

                return defaultValue;
            }

            return (T)value;
        }

        /// <summary>
        /// Writes all five values as strings. The Guid uses its default format, which Guid.TryParse
        /// reads back. Each field must be non-null, because RegistryKey.SetValue rejects null
        /// values.
        /// </summary>
        internal void SaveProfile(RegistryKey regNode)
        {
            regNode.SetValue(RegKeyNameGuid, ProfileId.ToString());
            regNode.SetValue(RegKeyNameUsrKey, _encryptedBase64UserKey);
            regNode.SetValue(RegKeyNameConStr, _connectionString);
            regNode.SetValue(RegKeyNameDbDir, _dbDirectory);
            regNode.SetValue(RegKeyNameDbName, _dbName);
        }

        #endregion Serialisierung
    }
}
