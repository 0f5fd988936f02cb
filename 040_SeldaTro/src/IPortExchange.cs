/*
 * Contracts for handing out a port per terminal id and for receiving that port.
 */
namespace SeldaTro
{
    public interface IPortExchangeHost
    {
        int AgentRequestPort(string terminalId);
        int ExtensionRequestPort(string terminalId);
    }

    public interface IPortExchangeListener
    {
        void WebsocketPortAssigned(int port);
        string GetTerminalId();
    }
}
