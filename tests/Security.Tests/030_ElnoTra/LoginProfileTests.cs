using System;
using System.IdentityModel.Tokens;
using System.Text;
using ElnoTra.Registry;
using Xunit;

namespace Security.Tests.Offline
{
    [Collection("OfflineDb"), NoAmbientTransaction]
    public class LoginProfileTests
    {
        private readonly OfflineDbFixture _db;

        public LoginProfileTests(OfflineDbFixture db)
        {
            _db = db;
        }

        [OfflineDbFact]
        public void StoredProfileOpensTheDatabaseOnlyWithItsPasswordAndUntilItExpires()
        {
            // Fixed names: the profiles' key names (a hash of name, user and password) are the same on every run.
            string dbName = "Offline profile test";
            string expiredDbName = dbName + " expired";
            byte[] password = Encoding.UTF8.GetBytes("pa55word");
            var list = OfflineDatabaseProfileList.LoadFromRegistry();
            list.AddProfile(OfflineDbFixture.ConnectionString, _db.DbDirectory, dbName, _db.UserId, "alice", _db.Key, password, TimeSpan.FromHours(1));
            list.AddProfile(OfflineDbFixture.ConnectionString, _db.DbDirectory, expiredDbName, _db.UserId, "alice", _db.Key, password, TimeSpan.FromMinutes(-1));
            list.SaveToRegistry();
            try
            {
                // Mono's registry lower-cases key names, so the profiles themselves (keys named by
                // their hash) are found again only on Windows; the database names are values.
                Assert.Contains(dbName, OfflineDatabaseProfileList.LoadFromRegistry().DatabaseNames);
                Assert.Equal("alice", list.GetConnection(dbName, "alice", password).User.UserName);
                Assert.Throws<SecurityTokenException>(() => list.GetConnection(dbName, "alice", Encoding.UTF8.GetBytes("wrong")));
                Assert.Throws<MtoExpiredException>(() => list.GetConnection(expiredDbName, "alice", password));
            }
            finally
            {
                list.DeleteAllProfilesForUser(_db.UserId, dbName);
                list.DeleteAllProfilesForUser(_db.UserId, expiredDbName);
                list.DeleteDatabaseName(dbName);
                list.DeleteDatabaseName(expiredDbName);
            }
        }
    }
}
