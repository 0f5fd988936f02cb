using BradeVel;
using Xunit;

namespace Security.Tests.BradeVel
{
    public class SmartCardHelperTests
    {
        [Theory]
        [InlineData("CN=jdoe@corp.com, O=Corp", true)]
        [InlineData("CN=corp\\jdoe", true)]
        [InlineData("CN=JDoe, OU=Users, DC=corp, DC=com", true)]
        [InlineData("CN=John Doe, INITIALS=JDoe, DC=corp, DC=com", true)]
        [InlineData("CN=John Doe, DC=corp, DC=com", false)]
        [InlineData("CN=JDoe, DC=other, DC=com", false)]
        [InlineData("CN=, CN=JDoe, DC=corp, DC=com", true)]
        public void ACertificateSubjectMatchesItsUserAndDomain(string subject, bool valid)
        {
            Assert.Equal(valid, SmartCardHelper.IsUserAndDomainValid(subject, "jdoe", "corp"));
        }

        [Fact]
        public void WithoutACardReaderTheWatcherFindsNoCard()
        {
            Assert.False(new SmartCardMonitorInstance(null, null).InitializeWatcher());
        }
    }
}
