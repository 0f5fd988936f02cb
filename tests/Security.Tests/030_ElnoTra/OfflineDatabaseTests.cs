using System.IO;
using DalvoFen;
using ElnoTra;
using Xunit;

namespace Security.Tests.Offline
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class OfflineDatabaseTests
    {
        private readonly OfflineDbFixture _db;

        public OfflineDatabaseTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void OpenGivesTheStoredUserOfTheDatabase()
        {
            OmDatabase.CloseConnection(_db.Connection);

            OmConnection connection = _db.Open();

            Assert.Equal("alice", connection.User.UserName);
            Assert.True(File.Exists(Path.Combine(_db.DbDirectory, _db.UserId.ToString("N"), "OfflineDb.sdf")));
        }
    }
}
