/*
 * Holds the settings for an SSH or Telnet session, chosen by IsTelnetConnection, with an optional
 * private key path and a tab or window start mode, and returns them as JSON.
 */
using AlleRo;
using MtoSerializationLib;

namespace QuaveVia
{
    public class MtoSshSettings : IJalrotorTerminalSettings, IJalrotorSerializeable
    {
        public string Server { get; set; } = string.Empty;
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public bool IsTelnetConnection { get; set; }
        public bool RecordSession { get; set; }
        public string PrivateKeyFilePath { get; set; }

        public enum SshWindowStartMode
        {
            StartInTab, // = new tab mode
            StartInWindow
        }

        public SshWindowStartMode WindowStartMode { get; set; }

        /// <summary>
        /// The default port of 22 is set here; Username, Password and PrivateKeyFilePath stay null
        /// until assigned.
        /// </summary>
        public MtoSshSettings()
        {
            Port = 22;
        }

        /// <summary>
        /// Uses the port as given, with no fallback to 22.
        /// </summary>
        public MtoSshSettings(string server, int port, bool isTelnet, string username, string password)
        {
            Server = server;
            Port = port;
            Username = username;
            Password = password;
            IsTelnetConnection = isTelnet;
        }

        public string GetJson()
        {
            return JsonSerializer.SerializeObject(this);
        }
    }
}
