using CalbeTix.Language;
using Xunit;

namespace Security.Tests.CalbeTixLanguage
{
    public class CalbeTixLanguageTests
    {
        [Fact]
        public void EachResourceClassReadsItsStrings()
        {
            Assert.Equal("Aktionen", SsoLoginViewResource.Actions);
            Assert.Equal("InfoAbout", SsoOptionsViewResource.InfoAbout);
            Assert.Equal("Load active tab und use its \"SendOnStart\" templates", SsoTemplateViewResource.LoadActiveTab);
        }
    }
}
