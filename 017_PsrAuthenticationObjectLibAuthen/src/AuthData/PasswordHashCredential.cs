/*
 * Represents the PasswordHash credential. Its config constructor takes over the configuration's
 * user fields and hash, leaving the salt and user key behind.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthConfiguration;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthData
{
    [DataContract]
    public class PasswordHashCredential : AuthCredential
    {
        public PasswordHashCredential() : base(null)
        {
        }

        /// <summary>
        /// config must not be null here: the base tolerates null, but the next line dereferences
        /// it.
        /// </summary>
        public PasswordHashCredential(PasswordHashAuthConfiguration config) : base(config)
        {
            PasswordHash = config.PasswordHash;
        }

        [DataMember]
        public byte[] PasswordHash { get; set; }

        public override AuthTypes AuthType => AuthTypes.PasswordHash;
    }
}
