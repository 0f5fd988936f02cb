using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.Request
{
    /// <summary>
    /// EnumMember serializes by name, so renaming a member breaks existing clients.
    /// </summary>
    [DataContract]
    public enum AuthenticatorOperationMode
    {
        [EnumMember]
        Login,
        [EnumMember]
        ChangeSecondFactor,

        // Names callers use for Login; without EnumMember they stay off the wire.
        Normal = Login,
        StandardLogin = Login
    }
}
