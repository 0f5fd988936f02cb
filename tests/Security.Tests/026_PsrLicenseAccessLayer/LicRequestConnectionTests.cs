using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using JalrotorStringLib;
using PsrLicenseAccessLayer;
using Xunit;

namespace Security.Tests.LicenseAccessLayer
{
    public class LicRequestConnectionTests
    {
        [Fact]
        public void LoginIsRefusedWithoutALicenceServer()
        {
            // The connection settings point at a free port on this machine, where no licence server runs.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var args = new LicConnectionArgs { LicenseHostAdress = "127.0.0.1", LicenseHostPort = port, LoginIdentity = "admin", LoginPassword = "secret".GetBytes() };

            Assert.Throws<EndpointNotFoundException>(() => LicRequestConnectionBase.CreateConnection(args));
        }
    }
}
