using PsrClientLayer.Base;
using Xunit;

namespace Security.Tests.PsrClientLayer
{
    public class BaseErrorCheckedModelTests
    {
        private abstract class MailCheck : BaseErrorCheckedModel
        {
            public static string Check(string value, bool allowEmptyMail) => GetErrorForInvalidMailAddress(value, allowEmptyMail);
        }

        [Fact]
        public void ARequiredMailFieldRefusesAnAddressWithoutAtSign()
        {
            Assert.NotNull(MailCheck.Check("not a mail", false));
            Assert.Null(MailCheck.Check("anna@example.com", false));
        }
    }
}
