using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Request
{
    /// <summary>
    /// Base of every request to the auth service. SessionId stays empty until a session exists.
    /// </summary>
    [DataContract]
    public abstract class OptionallyAuthenticatedRequest
    {
        [DataMember]
        public string Database { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string SessionId { get; set; }

        [DataMember]
        public AuthenticatorOperationMode OperationMode { get; set; }

        [DataMember]
        public ClientInformation ClientInformation { get; set; }
    }
}
