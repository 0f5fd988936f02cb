using AlleRo;
using PsrClientLayer.Models;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class DiscoveryServiceListModelTests
    {
        [Fact]
        public void ClassNameWhoseTextIsAFormatShowsNoPlaceholder()
        {
            Assert.Equal("Running as ''.\nSuccess", DiscoveryServiceListModel.GetDisplayTextOfAdClass(AdClass.User));
        }
    }
}
