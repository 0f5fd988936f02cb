using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Enums
{
    /// <summary>
    /// Renaming a member changes the serialized contract.
    /// </summary>
    [DataContract]
    public enum UserKeyEncryption
    {
        None,
        Password,
        App
    }
}
