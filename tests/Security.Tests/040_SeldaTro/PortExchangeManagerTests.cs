using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SeldaTro;
using Security.Tests.SeltaTra;
using Xunit;

namespace Security.Tests.SeldaTro
{
    public class PortExchangeManagerTests
    {
        [Fact]
        public void RangeIsCheckedAndItsEndIsExclusive()
        {
            Assert.Throws<ArgumentException>(() => new PortExchangeManager(0, 100));
            Assert.Throws<ArgumentException>(() => new PortExchangeManager(100, 0));
            Assert.Throws<ArgumentException>(() => new PortExchangeManager(200, 100));

            var start = WebSocketExchangeTests.FreePort();
            var manager = new PortExchangeManager(start, start + 2);
            var first = manager.AgentRequestPort("t1");
            var second = manager.AgentRequestPort("t2");
            Assert.Equal(new[] { start, start + 1 }, new[] { first, second }.OrderBy(p => p));
            Assert.Equal(-1, manager.AgentRequestPort("t3"));
            Assert.Throws<ArgumentNullException>(() => manager.AgentRequestPort(" "));
        }

        [Fact]
        public void PortsWithAListenerAreSkippedWhileOthersAreFree()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var used = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.False(PortExchangeManager.IsPortAvailable(used));
                Assert.Contains(used, PortExchangeManager.GetOpenPorts());

                var manager = new PortExchangeManager(used, used + 2);
                Assert.Equal(used + 1, manager.AgentRequestPort("t1"));
                // Once no free port is left, a port with a listener is still handed out.
                Assert.Equal(used, manager.AgentRequestPort("t2"));
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ExtensionLooksUpTheAgentsPortAndClearEmptiesTheList()
        {
            var start = WebSocketExchangeTests.FreePort();
            var manager = new PortExchangeManager(start, start + 10);
            var port = manager.AgentRequestPort("t1");

            Assert.Equal(port, manager.ExtensionRequestPort("t1"));
            Assert.Equal(-1, manager.ExtensionRequestPort("t2"));
            var registered = Assert.Single(manager.GetRegisteredPorts());
            Assert.Equal("t1", registered.TerminalId);
            Assert.Equal(port, registered.Port);

            manager.ClearRegisteredPorts();
            Assert.Empty(manager.GetRegisteredPorts());
            Assert.Equal(-1, manager.ExtensionRequestPort("t1"));
        }

        [Fact]
        public void TryOpenPortReportsWhetherThePortCanBeBound()
        {
            var listener = new TcpListener(IPAddress.Any, 0);
            listener.Start();
            var used = ((IPEndPoint)listener.LocalEndpoint).Port;
            bool? opened = null;
            try
            {
                PortExchangeManager.TryOpenPort(used, o => opened = o);
                Assert.False(opened);
            }
            finally
            {
                listener.Stop();
            }
            PortExchangeManager.TryOpenPort(WebSocketExchangeTests.FreePort(), o => opened = o);
            Assert.True(opened);
        }
    }
}
