using PsrOfflineWpfClient.Wpf.Utils;
using Xunit;

namespace Security.Tests.OfflineClient
{
    public class PsrOfflineClientArgumentsTests
    {
        [Fact]
        public void LoginDataArgumentSelectsDatabaseAndUser()
        {
            var client = new PsrOfflineClient("/logindata db='Main'; u='admin'");

            Assert.True(client.AutoSelectDatabaseAndUser);
            Assert.Equal("Main", client.AutoSelectedDatabaseName);
            Assert.Equal("admin", client.AutoUserName);
            Assert.False(client.IsDebugMode);
        }

        [Fact]
        public void OnlyTheExactDebugArgumentTurnsOnDebugMode()
        {
            Assert.True(new PsrOfflineClient("debug").IsDebugMode);
            Assert.False(new PsrOfflineClient("-debug").IsDebugMode);
        }

        [Fact]
        public void LoginDataThatDoesNotFitGivesEmptyNames()
        {
            var client = new PsrOfflineClient("/logindata Main");

            Assert.True(client.AutoSelectDatabaseAndUser);
            Assert.Equal(string.Empty, client.AutoSelectedDatabaseName);
            Assert.Equal(string.Empty, client.AutoUserName);
        }
    }
}
