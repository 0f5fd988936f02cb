using System;
using System.IO;
using DalvoFen;
using ElnoTra;
using PelreTec.Structure;
using Xunit;

namespace Security.Tests.Offline
{
    [Collection("OfflineDb")]
    public class OfflineDatabaseTests
    {
        private readonly OfflineDbFixture _db;

        public OfflineDatabaseTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [Fact]
        public void OpenGivesTheStoredUserOfTheDatabase()
        {
            OmDatabase.CloseConnection(_db.Connection);

            OmConnection connection = _db.Open();

            Assert.Equal("alice", connection.User.UserName);
            Assert.True(File.Exists(Path.Combine(_db.DbDirectory, _db.UserId.ToString("N"), "OfflineDb.sdf")));
        }

        [Fact]
        public void OpenForAnotherUserWithoutDatabaseIsRefused()
        {
            var stranger = new OmOrganisationUnitUser { Id = Guid.NewGuid() };
            Assert.Throws<FileNotFoundException>(() => OmConnection.CreateConnection(OfflineDbFixture.ConnectionString, _db.DbDirectory, stranger, _db.Key));
        }
    }
}
