/*
 * Pairs a terminal id with a port number and, unlike the command payloads, has no MessageId.
 */
namespace PsrSsoLib.BrowserExtensions
{
    public class PortExchangeCommand
    {
        public string TerminalId { get; set; }
        public int Port { get; set; }
    }
}
