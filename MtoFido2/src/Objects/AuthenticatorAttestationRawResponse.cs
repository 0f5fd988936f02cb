using System.Runtime.Serialization;

namespace MtoFido2.Objects
{
    /// <summary>
    /// The key's answer to CredentialCreateOptions, as the browser returns it. The client only carries it: values it does not know are
    /// kept as extension data and sent back unchanged, so the server's signature over it still holds.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/JalrotorFido2.Objects")]
    public class AuthenticatorAttestationRawResponse : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
