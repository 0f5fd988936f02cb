/*
 * Data-contract enum for user key encryption; the default value 0 is None.
 */
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Enums
{
    [DataContract]
    public enum UserKeyEncryption
    {
        [EnumMember]
        None,
        [EnumMember]
        Password,
        [EnumMember]
        App
    }
}
