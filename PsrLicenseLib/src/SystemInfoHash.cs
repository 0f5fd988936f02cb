using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace PsrLicenseLib
{
    /// <summary>
    /// Fingerprint of this machine (and of the config database) that a licence is bound to. The
    /// parts are kept as text; HashFromTypes hashes the parts a licence asks for.
    /// </summary>
    [DataContract]
    public class SystemInfoHash
    {
        private const string MachineIdFile = "/etc/machine-id";

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Devices { get; set; }

        [DataMember]
        public string Database { get; set; }

        public SystemInfoHash()
        {
        }

        /// <summary>
        /// Reads a hash taken on another machine, in the form <see cref="ToString"/> gives.
        /// </summary>
        public SystemInfoHash(string base64SystemHash)
        {
            var parts = Encoding.UTF8.GetString(Convert.FromBase64String(base64SystemHash)).Split('\n');
            Id = parts[0];
            Devices = parts.Length > 1 ? parts[1] : null;
            Database = parts.Length > 2 ? parts[2] : null;
        }

        /// <summary>
        /// Fills every part: this machine and the config database the connection string names.
        /// </summary>
        public string FillSystemInfoHash(string configDbConnectionString)
        {
            var builder = new SqlConnectionStringBuilder(configDbConnectionString);
            Database = (builder.DataSource + "|" + builder.InitialCatalog).ToLowerInvariant();
            return FillSystemInfoHash(SystemInfoHashTypes.Id | SystemInfoHashTypes.Devices | SystemInfoHashTypes.Database);
        }

        /// <summary>
        /// Reads the machine parts asked for and returns their hash.
        /// </summary>
        public string FillSystemInfoHash(SystemInfoHashTypes types)
        {
            if (types.HasFlag(SystemInfoHashTypes.Id))
            {
                // Linux keeps the machine's identity in /etc/machine-id, Windows in the registry.
                Id = File.Exists(MachineIdFile)
                    ? File.ReadAllText(MachineIdFile).Trim()
                    : Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Cryptography", "MachineGuid", null) as string;
            }

            if (types.HasFlag(SystemInfoHashTypes.Devices))
            {
                var adapters = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    .Select(n => n.GetPhysicalAddress().ToString())
                    .OrderBy(a => a);
                Devices = Environment.ProcessorCount + "|" + string.Join(",", adapters);
            }

            return HashFromTypes(types);
        }

        /// <summary>
        /// Base64 SHA-256 over the chosen parts; a part not chosen counts as empty.
        /// </summary>
        public string HashFromTypes(SystemInfoHashTypes types)
        {
            var text = string.Join("\n",
                types.HasFlag(SystemInfoHashTypes.Id) ? Id : "",
                types.HasFlag(SystemInfoHashTypes.Devices) ? Devices : "",
                types.HasFlag(SystemInfoHashTypes.Database) ? Database : "");
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        public override string ToString()
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\n", Id, Devices, Database)));
        }
    }
}
