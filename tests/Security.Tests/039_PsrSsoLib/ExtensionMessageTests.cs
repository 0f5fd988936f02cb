using MtoSerializationLib;
using PsrSsoLib.BrowserExtensions;
using Xunit;

namespace Security.Tests.PsrSsoLib
{
    public class ExtensionMessageTests
    {
        [Fact]
        public void CommandRoundTripsInsideTheMessageEnvelope()
        {
            var command = new PortExchangeCommand { TerminalId = "rdp-7", Port = 52131 };
            var sent = JsonSerializer.SerializeObject(new ExtensionMessage(ExtensionMessage.PortExchangeCommand, "m1",
                JsonSerializer.SerializeObject(command)));

            var message = JsonSerializer.DeserializeObject<ExtensionMessage>(sent);
            Assert.Equal("PortExchangeCommand", message.Command);
            Assert.Equal("m1", message.MessageId);
            Assert.False(message.DataEncrypted);
            var received = JsonSerializer.DeserializeObject<PortExchangeCommand>(message.Data as string);
            Assert.Equal("rdp-7", received.TerminalId);
            Assert.Equal(52131, received.Port);
        }
    }
}
