/*
 * Represents the setup request for the PasswordHash factor, carrying a user key, a hash and a salt
 * as raw bytes. It maps to PasswordHashAuthConfigurationRequirement.
 */
using MiriTra;
using PsrAuthenticationObjectLib.Authentication.AuthRequirement.AuthConfigRequirement;
using System;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthConfiguration
{
    [DataContract]
    public class PasswordHashAuthConfiguration : AuthenticationConfiguration
    {
        [DataMember]
        public byte[] UserKey { get; set; }

        /// <summary>
        /// This is the only value PasswordHashCredential copies when it is built from this
        /// configuration; UserKey and PasswordSalt stay behind.
        /// </summary>
        [DataMember]
        public byte[] PasswordHash { get; set; }

        [DataMember]
        public byte[] PasswordSalt { get; set; }

        public override AuthTypes AuthType => AuthTypes.PasswordHash;

        public override Type GetConfigurationRequirementType()
        {
            return typeof(PasswordHashAuthConfigurationRequirement);
        }
    }
}
