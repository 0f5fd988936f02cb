using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using TorsaRo.PBKDF2;
using WelroDex;
using PsrLicenseLib;
using PelreTec;
using PelreTec.Annotations;
using PelreTec.Structure;
using ElnoTra.Repositories;

namespace ElnoTra {
	/// <summary>
	/// </summary>
	public class OmDatabase {
		/// <summary>
		/// How long in seconds the connection is valid and does not need to be checked
		/// </summary>
		private const int ConnectionValidCheckTimespanInSeconds = 10;

		/// <summary>
		///     The instance lock
		/// </summary>
		private static readonly object InstanceLock = new object();

		/// <summary>
		///     List of all instances
		/// </summary>
		private static readonly Dictionary<string, OmDatabase> Instances = new Dictionary<string, OmDatabase>();

		/// <summary>
		///     Connection setup
		/// </summary>
		private readonly OmConnectionBase _connection;

		/// <summary>
		///     The encription key
		/// </summary>
		private readonly byte[] _key;

		/// <summary>
		/// Initializes a new instance of the <see cref="OmDatabase" /> class.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="createDbIfNotExists">
		///     <c>true</c> if the database should be creted on create context
		/// </param>
		/// <param name="useHardwareEncryption"></param>
		/// <exception cref="System.ArgumentNullException">connection</exception>
		/// <exception cref="System.ArgumentException">UserKeys is null!; connection</exception>
		private OmDatabase(OmConnectionBase connection, bool createDbIfNotExists, bool useHardwareEncryption) {
			// Derives the database password from the private key held in UserKeys for User.Id.
			// UserKeys must contain that Id, otherwise GetRsaWithId yields null and the PrivateKey
			// access throws.
			if(connection == null) {
				throw new ArgumentNullException(nameof(connection));
			}

			if(connection.UserKeys == null) {
				throw new ArgumentException("UserKeys is null!", nameof(connection));
			}

			_connection = connection;
			// With hardware encryption the salt is the system info hash, so the derived key
			// differs whenever that hash differs; otherwise a fixed text is the salt.
			var salt = Encoding.UTF8.GetBytes(useHardwareEncryption ? new SystemInfoHash().FillSystemInfoHash(SystemInfoHashTypes.Id) : "Static salt used for encryption without hardware keys");
			// Salts shorter than 8 bytes are padded with trailing zero bytes to 8, e.g. a 5-byte
			// salt gets 3 zeros appended.
			if(salt.Length < 8) {
				var paddedSalt = new byte[8];
				for(var i = 0; i < salt.Length; i++) {
					paddedSalt[i] = salt[i];
				}

				salt = paddedSalt;
			}

			using(var pbkdf2 = new JalrotorPbkdf2(connection.UserKeys.GetRsaWithId(connection.User.Id).PrivateKey, salt, 29273, 32 )) {
				_key = pbkdf2.Key;
			}

			// The context gets the first 40 Base64 characters of the key, which needs a key of at
			// least 28 bytes (28 bytes encode to 40 characters, 32 bytes to 44).
			OfflineModeDbContext.Initialize(connection.OdbcConnectionString, createDbIfNotExists, Convert.ToBase64String(_key).Substring(0,40));
		}

		/// <summary>
		/// sets Odbc connection string placeholders
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="userId">Id of the user</param>
		/// <param name="createDirectories"></param>
		/// <exception cref="System.IO.FileNotFoundException">
		/// Local database file could not be found or created!
		/// or
		/// Database configuration file could not be found!
		/// </exception>
		private static string SetOdbcConnectionStringPlaceholders(string connectionString, string configDbDirectory, Guid userId, bool createDirectories) {
			// Replaced by the path of this assembly's file, file name included.
			if(connectionString.Contains("{APPEXEPATH}")) {
				var path = Assembly.GetExecutingAssembly().Location;
				connectionString = connectionString.Replace("{APPEXEPATH}", path);
			}

			// Only one database placeholder is replaced, checked in this order. Directories are
			// created only when createDirectories is set, and {CEDBFILE} becomes a bare file name
			// without directory.
			if(connectionString.Contains("{LOCALDBPATH}")) {
				//Filestore
				var filePath = GetDbDirectory(configDbDirectory, userId);

				//Create Directory if it does not exist
				if(createDirectories && !Directory.Exists(filePath)) {
					Directory.CreateDirectory(filePath);
				}

				//DB Context
				var dbPath = OfflineModeDbContext.GetLocalDbPath(filePath, userId);

				//Replace connection string
				connectionString = connectionString.Replace("{LOCALDBPATH}", dbPath);
			} else if(connectionString.Contains("{CEDBPATH}")) {
				//Filestore
				var filePath = GetDbDirectory(configDbDirectory, userId);

				//Create Directory if it does not exist
				if(createDirectories && !Directory.Exists(filePath)) {
					Directory.CreateDirectory(filePath);
				}

				//Combine with file
				var dbPath = Path.Combine(filePath, "OfflineDb.sdf");

				//Replace connection string
				connectionString = connectionString.Replace("{CEDBPATH}", dbPath);
			} else if(connectionString.Contains("{CEDBFILE}")) {
				//Filestore
				const string dbFile = "OfflineDb.sdf";

				//Replace connection string
				connectionString = connectionString.Replace("{CEDBFILE}", dbFile);
			}

			return connectionString;
		}

		/// <summary>
		///     Internals the get repository.
		/// </summary>
		/// <typeparam name="TRes">The type of the resulting object.</typeparam>
		/// <returns></returns>
		private IGenericDataRepository<TRes> InternalGetRepository<TRes>() where TRes : OmEntityWithStringId {
			// OmContainer gets its own repository type, every other entity the generic one; a new
			// repository is created on each call.
			if(typeof(TRes) == typeof(OmContainer)) {
				return new ContainerRepository(_connection) as IGenericDataRepository<TRes>;
			} 
			return new GenericDataRepository<TRes>(_connection);
		}

		/// <summary>
		///     Validates the users Id (per user conflict detection)
		/// </summary>
		/// <param name="user">The user</param>
		/// <returns><c>true</c> if the user was validated against the database</returns>
		/// <exception cref="System.Security.SecurityException">Unknown user-Id</exception>
		private bool ValidateCurrentUser(ref OmOrganisationUnitUser user) {
			//Check Db plausibility
			var legitimateRepository = InternalGetRepository<OmOrganisationUnitUser>();
			// A database without any user rows, deleted or not, is treated as not yet filled:
			// false is returned and the passed user is kept as is.
			if(legitimateRepository.GetCount() == 0 && legitimateRepository.GetAllDeleted().Count == 0) {
				return false;
			}

			var userId = user.Id;
			var userName = user.UserName ?? string.Empty;
			// An empty user Id means only the name is known, so the match falls back to UserName.
			user = legitimateRepository.GetSingle(u => (u.Id == userId) || ((userId==Guid.Empty) && (u.UserName == userName)));
			if(user == null) {
				throw new SecurityException("OmDatabase: Unknown user-Id");
			}

			return true;
		}

		/// <summary>
		///     Closes the connection.
		/// </summary>
		/// <param name="connection">The connection.</param>
		public static void CloseConnection(OmConnectionBase connection) {
			//Get the pettern
			var pattern = connection.OdbcConnectionString.ToLower();
			//Thread safe lock
			lock(InstanceLock) {
				// Instances are keyed by the lower-cased connection string, so closing matches
				// regardless of case.
				if(Instances.ContainsKey(pattern)) {
					Instances.Remove(pattern);
				}
				OfflineModeDbContext.CloseConnection(connection.OdbcConnectionString);
			}
		}

		/// <summary>
		///     Gets the connection.
		/// </summary>
		/// <param name="odbcConnectionString">The database connection string.</param>
		/// <param name="configDbDirectory">The database directory from the config file, can be null</param>
		/// <param name="user">The user.</param>
		/// <param name="userKey">The keys settings</param>
		/// <param name="createIfNotExists"> if set to  the database should be created if it does not exist</param>
		/// <param name="useHardwareEncryption"></param>
		/// <returns>
		/// Instance of OmDatabase
		/// </returns>
		/// <exception cref="System.ArgumentNullException">odbcConnectionString</exception>
		/// <exception cref="System.InvalidOperationException">
		/// Multiple connections with different users are not allowed! Currently connected is  + connection.User.UserName +  new connection wants user  + user.UserName + !
		/// </exception>
		public static OmConnectionBase GetConnection(
			[NotNull] string odbcConnectionString,
			string configDbDirectory,
			ref OmOrganisationUnitUser user,
			OmUserKey userKey,
			bool createIfNotExists,
			bool useHardwareEncryption) {
			if(string.IsNullOrWhiteSpace(odbcConnectionString)) {
				throw new ArgumentNullException(nameof(odbcConnectionString));
			}

			//Connection string placeholders
			configDbDirectory = GetDbDirectory(configDbDirectory, user.Id);
			// configDbDirectory already contains the user folder; GetDbDirectory called again
			// inside finds the id in the path and does not append it twice.
			odbcConnectionString = SetOdbcConnectionStringPlaceholders(odbcConnectionString, configDbDirectory, user.Id, createIfNotExists);

			//Get the pattern
			var pattern = odbcConnectionString.ToLower();
			//Thread safe lock
			lock(InstanceLock) {
				//Check if the instance is already present
				if(Instances.ContainsKey(pattern) && !ObjectCacheByCallerAndKey.GetStruct<bool>(pattern, "GetConnection")) {
					//Validation are just valid for 10 seconds by default
					using(var db = OfflineModeDbContext.GetNewContext(odbcConnectionString)) {
						// An existing instance is rechecked at most once per
						// ConnectionValidCheckTimespanInSeconds; if its database is gone, the
						// instance is dropped and rebuilt below.
						if(!db.Database.Exists()) {
							Instances.Remove(pattern);
							OfflineModeDbContext.CloseConnection(odbcConnectionString);
						} else {
							//Add to valid for x seconds
							ObjectCacheByCallerAndKey.Add(true, ConnectionValidCheckTimespanInSeconds, pattern, "GetConnection");
						}
					}
				}
				//Add
				if(!Instances.ContainsKey(pattern)) {
					//Bind database object
					var connection = new OmConnectionBase(user, odbcConnectionString, configDbDirectory, userKey, useHardwareEncryption);
					// The constructor initializes the context for this connection string, so it
					// has to run before ValidateCurrentUser queries it.
					var database = new OmDatabase(connection, createIfNotExists, useHardwareEncryption);
					var storedUser = connection.User;
					// Swaps in the stored user record when the database holds users; throws
					// SecurityException when the user is not found.
					if(database.ValidateCurrentUser(ref storedUser)) {
						connection.User = storedUser;
					}

					// Registered only after validation, so a thrown exception leaves no instance
					// behind.
					Instances.Add(pattern, database);
				}

				var data = Instances[pattern]._connection;
				// One user per connection string: compared by Id, or by UserName when the
				// requested Id is empty.
				if(((user.Id != Guid.Empty) && (data.User.Id != user.Id)) || ((user.Id == Guid.Empty) && (data.User.UserName != user.UserName))) {
					throw new InvalidOperationException("Multiple connections with different users are not allowed! Currently connected is " + data.User.UserName + ", new connection wants user " + user.UserName + "!");
				}

				// The caller's user becomes the one bound to the connection, e.g. with the stored
				// Id when only a name was passed.
				user = data.User;
				return data;
			}
		}

		/// <summary>
		/// Gets the db directory
		/// </summary>
		/// <param name="configDbDirectory"></param>
		/// <param name="userId"></param>
		/// <returns></returns>
		public static string GetDbDirectory(string configDbDirectory, Guid userId) {
			// Environment variables such as %APPDATA% are expanded before the path is used.
			configDbDirectory = configDbDirectory == null ? null : Environment.ExpandEnvironmentVariables(configDbDirectory);
			// The Id without dashes, 32 hex characters, names the user folder.
			var userDbString = userId.ToString().Replace("-",string.Empty);
			if(string.IsNullOrWhiteSpace(configDbDirectory)) {
				var path = Path.GetDirectoryName(ConstClient.PsrConfigPath);
				if(string.IsNullOrWhiteSpace(path)) {
					throw new NullReferenceException("ConstClient.PsrConfigPath is null!");
				}
				// Without a configured directory the path is <config file folder>\OfflineDB\<id>.
				configDbDirectory = Path.Combine(path, "OfflineDB", userDbString);//config file DB directory
				return configDbDirectory;
			}
			//do not append the employees id if already there
			if(!configDbDirectory.Contains(userDbString))
				return Path.Combine(configDbDirectory, userDbString); 
			
			// The id is searched anywhere in the path, so a directory already containing it at any
			// depth is returned unchanged.
			return configDbDirectory;
		}

		/// <summary>
		///     Gets the repository.
		/// </summary>
		/// 
		/// <param name="connection">The connection</param>
		/// <typeparam name="TRes">The type of the resulting object.</typeparam>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">connection</exception>
		/// <exception cref="System.InvalidOperationException">
		/// OmDatabase.GetRepository: You must call GetConnection to get a valid connection!
		/// </exception>
		public static IGenericDataRepository<TRes> GetRepository<TRes>(OmConnectionBase connection) where TRes : OmEntityWithStringId {
			//We need a valid connection object
			if(connection == null) {
				throw new ArgumentNullException(nameof(connection));
			}
			//Get the pattern
			var pattern = connection.OdbcConnectionString.ToLower();
			//Thread safe lock
			lock(InstanceLock) {
				//We do not offer a repository without a valid database object
				if(!Instances.ContainsKey(pattern)) {
					// GetConnection must have registered the same connection string
					// (case-insensitive) first; after CloseConnection this throws again.
					throw new InvalidOperationException("OmDatabase.GetRepository: You must call GetConnection to get a valid connection!");
				}
				//Get database repository
				return Instances[pattern].InternalGetRepository<TRes>();
			}
		}
	}
}
