using PsrLicenseLib;
using Xunit;

namespace Security.Tests.PsrLicenseLib
{
    public class SystemInfoHashTests
    {
        private const string ConfigDb = "Data Source=dbhost;Initial Catalog=PsrConfig;Integrated Security=True";

        [Fact]
        public void HashIsStableOnThisMachineAndSurvivesItsBase64Form()
        {
            var first = new SystemInfoHash();
            var hash = first.FillSystemInfoHash(ConfigDb);

            Assert.Equal(hash, new SystemInfoHash().FillSystemInfoHash(ConfigDb));
            Assert.Equal(hash, new SystemInfoHash(first.ToString()).HashFromTypes(SystemInfoHashTypes.Id | SystemInfoHashTypes.Devices | SystemInfoHashTypes.Database));
        }

        [Fact]
        public void HashChangesWithTheChosenPartsOnly()
        {
            var here = new SystemInfoHash();
            here.FillSystemInfoHash(ConfigDb);
            var otherDb = new SystemInfoHash();
            otherDb.FillSystemInfoHash(ConfigDb.Replace("PsrConfig", "OtherConfig"));

            Assert.NotEqual(here.HashFromTypes(SystemInfoHashTypes.Database), otherDb.HashFromTypes(SystemInfoHashTypes.Database));
            Assert.Equal(here.HashFromTypes(SystemInfoHashTypes.Id | SystemInfoHashTypes.Devices), otherDb.HashFromTypes(SystemInfoHashTypes.Id | SystemInfoHashTypes.Devices));
        }
    }
}
