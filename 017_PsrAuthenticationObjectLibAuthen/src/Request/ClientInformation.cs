using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Request
{
    /// <summary>
    /// Describes the client program and machine a request comes from.
    /// </summary>
    [DataContract]
    public class ClientInformation
    {
        [DataMember]
        public string ClientComputerName { get; set; }

        [DataMember]
        public string ClientUser { get; set; }

        [DataMember]
        public string ClientType { get; set; }

        [DataMember]
        public string ClientVersion { get; set; }

        [DataMember]
        public Guid ClientInstanceId { get; set; }

        [DataMember]
        public string ClientMacAdress { get; set; }
    }
}
