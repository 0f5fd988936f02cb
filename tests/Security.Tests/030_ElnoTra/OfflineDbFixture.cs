using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Transactions;
using DalvoFen;
using ElnoTra;
using JalneRio.SyncFromServer;
using PelreTec.Structure;
using TorsaRo.RSA;
using Xunit;
using Xunit.Sdk;

namespace Security.Tests.Offline
{
    /// <summary>
    /// One offline database in a temp folder for the user alice, filled by the sync's import
    /// (SyncFromServer.Save, the offline client's only way in): her user record with her right on
    /// it, a group she may see and the favourite system tag.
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
        public OmConnectionBase Database { get; }

        public OfflineDbFixture()
        {
            if (OfflineDbFactAttribute.NoEngine)
            {
                return;
            }
            Transaction.Current = null;
            var rsa = new JalrotorRsa();
            var user = new OmOrganisationUnitUser { Id = UserId, UserName = "alice", PublicKey = rsa.PublicKey };
            Key = new OmUserKey(user, rsa);
            Database = OmDatabase.GetConnection(ConnectionString, DbDirectory, ref user, Key, true, true);
            Sync(user);
            Sync(Group);
            Sync(new OmTag { Name = "SysTagFavorite", SystemTag = true });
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
            Sync(new OmDataRight { DataId = dataId, LegitimateId = UserId, Rights = rights });
        }

        /// <summary>
        /// Imports rows as they come from the server, through the sync's own Save.
        /// </summary>
        public void Sync<T>(params T[] rows) where T : OmEntityWithStringId
        {
            var sync = new SyncFromServer(null, Database, null, null, null);
            typeof(SyncFromServer).GetMethod("Save", BindingFlags.NonPublic | BindingFlags.Instance).MakeGenericMethod(typeof(T)).Invoke(sync, new object[] { rows });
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

    /// <summary>
    /// Mono's net.tcp channel factory and listener open a transaction scope that they never dispose, so its
    /// transaction stays the ambient one of the thread that opened them, a thread xunit then reuses; an offline
    /// database opened there would enlist in it and lock the file. Each offline test starts without it.
    /// </summary>
    public sealed class NoAmbientTransactionAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            Transaction.Current = null;
        }
    }

    [CollectionDefinition("OfflineDb")]
    public class OfflineDbCollection : ICollectionFixture<OfflineDbFixture>
    {
    }
}
