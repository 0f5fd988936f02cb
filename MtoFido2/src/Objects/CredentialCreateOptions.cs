using System.Runtime.Serialization;

namespace MtoFido2.Objects
{
    /// <summary>
    /// Options the server makes for registering a new FIDO2 key. The client only carries it: values it does not know are
    /// kept as extension data and sent back unchanged, so the server's signature over it still holds.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/JalrotorFido2.Objects")]
    public class CredentialCreateOptions : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
