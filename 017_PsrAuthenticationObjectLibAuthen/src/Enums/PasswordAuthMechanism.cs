/*
 * Data-contract enum of password mechanisms, with implicit values 0, 1 and 2.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Enums
{
    [DataContract]
    public enum PasswordAuthMechanism
    {
        [EnumMember]
        AdPassword,
        [EnumMember]
        PasswordHash,
        [EnumMember]
        Radius
    }
}
