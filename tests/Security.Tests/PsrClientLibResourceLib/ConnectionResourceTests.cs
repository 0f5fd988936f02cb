using PsrClientLibResourceLib;
using Xunit;

namespace Security.Tests.PsrClientLibResourceLib
{
    public class ConnectionResourceTests
    {
        [Fact]
        public void WrongLoginDataIsReadFromTheResource()
        {
            Assert.Equal("The login data is wrong. {0}", ConnectionResource.WrongLoginData);
        }
    }
}
