using System;
using System.IO;
using System.Runtime.InteropServices;
using DalvoFen;
using ElnoTra;
using PelreTec.Structure;
using TorsaRo.RSA;
using Xunit;

namespace Security.Tests.Offline
{
    /// <summary>
    /// One offline database in a temp folder for the user alice, filled the way the sync leaves it:
    /// her user record with her right on it, a group she may see and the favourite system tag.
    /// OmConnection.CreateConnection never creates a database, so the first connection does.
    /// </summary>
    public sealed class OfflineDbFixture : IDisposable
    {
        public const string ConnectionString = "Data Source={CEDBPATH}";
        public const OmRights AllRights = OmRights.RightRead | OmRights.RightWrite | OmRights.RightDelete | OmRights.RightRight;

        public string DbDirectory { get; } = Path.Combine(Path.GetTempPath(), "offline-" + Guid.NewGuid().ToString("N"));
        public Guid UserId { get; } = Guid.NewGuid();
        public OmUserKey Key { get; }
        public OmOrganisationUnitGroup Group { get; } = new OmOrganisationUnitGroup { GroupName = "Sales" };
        public OmConnection Connection { get; private set; }

        private readonly OmConnectionBase _db;

        public OfflineDbFixture()
        {
            if (OfflineDbFactAttribute.NoEngine)
            {
                return;
            }
            var rsa = new JalrotorRsa();
            var user = new OmOrganisationUnitUser { Id = UserId, UserName = "alice", PublicKey = rsa.PublicKey };
            Key = new OmUserKey(user, rsa);
            _db = OmDatabase.GetConnection(ConnectionString, DbDirectory, ref user, Key, true, true);
            OmDatabase.GetRepository<OmOrganisationUnitUser>(_db).Add(user);
            OmDatabase.GetRepository<OmOrganisationUnitGroup>(_db).Add(Group);
            OmDatabase.GetRepository<OmTag>(_db).Add(new OmTag { Name = "SysTagFavorite", SystemTag = true });
            AddRight(UserId, AllRights);
            AddRight(Group.Id, AllRights);
            Open();
        }

        /// <summary>
        /// Connects as the program does, with only the user's id and key.
        /// </summary>
        public OmConnection Open()
        {
            return Connection = OmConnection.CreateConnection(ConnectionString, DbDirectory, new OmOrganisationUnitUser { Id = UserId }, Key);
        }

        /// <summary>
        /// A right of alice as the sync stores it.
        /// </summary>
        public void AddRight(Guid dataId, OmRights rights)
        {
            OmDatabase.GetRepository<OmDataRight>(_db).Add(new OmDataRight { DataId = dataId, LegitimateId = UserId, Rights = rights });
        }

        public void Dispose()
        {
            if (OfflineDbFactAttribute.NoEngine)
            {
                return;
            }
            OmDatabase.CloseConnection(Connection);
            Directory.Delete(DbDirectory, true);
        }
    }

    /// <summary>
    /// A test that opens an offline database: the SQLite engine (SQLite.Interop.dll) is served for x64 only,
    /// so on any other architecture it is skipped.
    /// </summary>
    public sealed class OfflineDbFactAttribute : FactAttribute
    {
        public static readonly bool NoEngine = RuntimeInformation.ProcessArchitecture != Architecture.X64;

        public OfflineDbFactAttribute()
        {
            if (NoEngine)
            {
                Skip = "the x64 SQLite engine (SQLite.Interop.dll) is missing on " + RuntimeInformation.ProcessArchitecture;
            }
        }
    }

    [CollectionDefinition("OfflineDb")]
    public class OfflineDbCollection : ICollectionFixture<OfflineDbFixture>
    {
    }
}
