/*
 * Holds the SAML settings as string properties, each starting empty rather than null, and returns
 * the whole object as JSON text through the serialization library's SerializeObject call.
 */
using MtoSerializationLib;
using AlleRo;

namespace QuaveVia
{
    public class MtoSamlSettings : IJalrotorSerializeable
    {
        public string DestinationPage { get; set; } = string.Empty;

        public string DefaultRelayState { get; set; } = string.Empty;

        public string EntityId { get; set; } = string.Empty;

        public string AcsUrl { get; set; } = string.Empty;
        public string CertificatePem { get; set; } = string.Empty;
        public string ConfigContent { get; set; } = string.Empty;

        public MtoSamlSettings()
        { }

        public string GetJson()
        {
            return JsonSerializer.SerializeObject(this);
        }
    }
}
