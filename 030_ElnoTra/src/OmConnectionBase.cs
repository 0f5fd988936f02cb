using System;
using PelreTec.Structure;

namespace ElnoTra {
	/// <summary>
	/// </summary>
	public class OmConnectionBase : ICloneable {
		/// <summary>
		///     Gets the unique id.
		/// </summary>
		/// <value>
		///     The unique id.
		/// </value>
		internal readonly Guid UniqueId = Guid.NewGuid();

		/// <summary>
		/// Initializes a new instance of the <see cref="OmConnectionBase" /> class.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="odbcConnectionString">The connection string.</param>
		/// <param name="userKey">The user key.</param>
		protected internal OmConnectionBase(OmOrganisationUnitUser user, string odbcConnectionString, string databaseDirectory, OmUserKey userKey, bool useHardwareEncryption) {
			User = user;
			OdbcConnectionString = odbcConnectionString;
			DatabaseDirectory = databaseDirectory;
			UserKeys = userKey;
			UseHardwareEncryption = useHardwareEncryption;
		}

		/// <summary>
		///     Gets the user.
		/// </summary>
		/// <value>
		///     The user.
		/// </value>
		public OmOrganisationUnitUser User { get; internal set; }

		/// <summary>
		///     Gets the connection string.
		/// </summary>
		/// <value>
		///     The connection string.
		/// </value>
		public string OdbcConnectionString { get; internal set; }

		/// <summary>
		/// Gets the directory for the database
		/// </summary>
		/// <value>
		/// The database directory.
		/// </value>
		public string DatabaseDirectory { get;  }

		/// <summary>
		///     Gets the user keys.
		/// </summary>
		public OmUserKey UserKeys { get;}

		/// <summary>
		/// Gets a value indicating whether to use the hardware encryption
		/// </summary>
		public bool UseHardwareEncryption { get;  }

		/// <summary>
		///     Gets or sets the name of the database.
		/// </summary>
		/// <value>
		///     The name of the database.
		/// </value>
		public string DatabaseName { get; set; }

		public IGenericDataRepository<T> GetRepository<T>() where T : OmEntityWithStringId => OmDatabase.GetRepository<T>(this);

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		public OmConnectionBase Clone() {
			// MemberwiseClone is shallow: the clone shares User and UserKeys with this instance
			// and copies UniqueId, so both report the same id.
			return MemberwiseClone() as OmConnectionBase;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		object ICloneable.Clone() {
			// Same shallow copy as Clone, for callers going through ICloneable.
			return MemberwiseClone();
		}
	}
}
