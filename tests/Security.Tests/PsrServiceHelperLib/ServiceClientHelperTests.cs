using System.ServiceModel;
using PsrServiceHelperLib;
using Xunit;

namespace Security.Tests.ServiceHelper
{
    public class ServiceClientHelperTests
    {
        private const string PsrServiceAddress = @"net.tcp://{0}:11011/psrService/";

        [Fact]
        public void SessionBindingAndAddressGiveTheNetTcpEndpointOfTheHost()
        {
            var binding = ServiceClientHelper.CreateServiceBinding(true, true);
            var address = ServiceClientHelper.CreateServiceAddress("psr.example", PsrServiceAddress,
                new ClientSideCertificateValidation(true, ClientSideCertificateValidation.Modes.IpAndOrDnsName, null));

            Assert.Equal("net.tcp", binding.Scheme);
            Assert.Equal(SecurityMode.TransportWithMessageCredential, binding.Security.Mode);
            Assert.Equal(MessageCredentialType.UserName, binding.Security.Message.ClientCredentialType);
            Assert.Equal("net.tcp://psr.example:11011/psrService/", address.Uri.ToString());
            Assert.Equal(EndpointIdentity.CreateDnsIdentity("psr.example"), address.Identity);
        }

        [Fact]
        public void CertificateNameOverridesHostAndModeNoneSetsNoIdentity()
        {
            var named = ServiceClientHelper.CreateServiceAddress("10.1.2.3", PsrServiceAddress,
                new ClientSideCertificateValidation(false, ClientSideCertificateValidation.Modes.IpAndOrDnsName, "psr.example"));
            var none = ServiceClientHelper.CreateServiceAddress("10.1.2.3", PsrServiceAddress,
                new ClientSideCertificateValidation { DoCheckServerCertificateChain = false });

            Assert.Equal(EndpointIdentity.CreateDnsIdentity("psr.example"), named.Identity);
            Assert.Null(none.Identity);
            Assert.Equal(SecurityMode.Transport, ServiceClientHelper.CreateServiceBinding(false, true).Security.Mode);
        }
    }
}
