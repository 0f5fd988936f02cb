using AlleRo;

namespace QuaveVia
{
    /// <summary>
    /// The class JalrotorTerminalSettings implements the Terminal control settings interface.
    /// </summary>
    public interface IJalrotorTerminalSettings: IJalrotorSerializeable
    {
        /// <summary>Gets or the server name.</summary>
        string Server { get; }
        /// <summary>Gets the port in range 0..65535.</summary>
        int Port { get; }
    }
}
