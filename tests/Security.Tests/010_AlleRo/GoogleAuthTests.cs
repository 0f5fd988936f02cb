using System;
using AlleRo;
using Xunit;

namespace Security.Tests.AlleRo
{
    public class GoogleAuthTests
    {
        [Fact]
        public void CodeFollowsTheRfc6238Vector()
        {
            // RFC 6238 SHA1 secret "12345678901234567890" in Base32; at 59 s the 8-digit code is 94287082.
            var otp = GoogleAuth.GetOneTimePasswordWithSecretString("GEZD GNBV GY3T QOJQ GEZD GNBV GY3T QOJQ", new DateTime(1970, 1, 1, 0, 0, 59, DateTimeKind.Utc));
            Assert.Equal("287082", otp.Item1);
            Assert.Equal(1, otp.Item2);
        }
    }
}
