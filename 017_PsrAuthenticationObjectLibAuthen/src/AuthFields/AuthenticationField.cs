using PsrAuthenticationObjectLib.Authentication.Enums;
using System.Runtime.Serialization;

namespace PsrAuthenticationObjectLib.Authentication.AuthFields
{
    /// <summary>
    /// One value of a login step. IsUserInput marks what the user types; ResendField marks what
    /// goes back to the server with the answer.
    /// </summary>
    [DataContract]
    public class AuthenticationField
    {
        public AuthenticationField(AuthenticationFieldType type, string value, bool isUserInput, bool resendField)
        {
            Type = type;
            Value = value;
            IsUserInput = isUserInput;
            ResendField = resendField;
        }

        [DataMember]
        public AuthenticationFieldType Type { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public bool IsUserInput { get; set; }

        [DataMember]
        public bool ResendField { get; set; }
    }
}
