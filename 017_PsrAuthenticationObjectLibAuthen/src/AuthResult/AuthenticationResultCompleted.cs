using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthResult
{
    /// <summary>
    /// The login is done; carries what the client needs to open its session.
    /// </summary>
    [DataContract]
    public class AuthenticationResultCompleted : AuthenticationResult
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string SessionKey { get; set; }

        [DataMember]
        public Dictionary<Guid, byte[]> EncryptedRoleRightKey { get; set; }
    }
}
