/*
 * Stores the last used web server client settings as a serializable data contract. All string
 * settings are nullable and start as null.
 */
using MtoSerializationLib;
using MtoSerializationLib.Attributes;

#nullable enable
namespace BridaTix.BindingObjects
{
    /// <summary>
    /// Saved last webserver client settings.
    /// </summary>
    [DataContract(IsSerializable = true)]
    public class LastWebClientSettings
    {
        public string? WebserverType { get; set; }
        public string? Path { get; set; }
        public string? SubDirectory { get; set; }
        public string? DocumentRoot { get; set; }
        public string? SslCertPath { get; set; }
        public string? SslCertKeyPath { get; set; }
        /// <summary>
        /// The port defaults to 443 until a stored or entered value replaces it.
        /// </summary>
        public int WebserverPort { get; set; } = 443;
        public bool CreateAsOwnWebsite { get; set; }
        public string? IncludingWebsiteName { get; set; }
    }
}
