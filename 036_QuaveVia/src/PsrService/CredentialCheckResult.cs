using System.Runtime.Serialization;

namespace QuaveVia.PsrService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "CredentialCheckResult", Namespace = "http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum CredentialCheckResult
    {
        [EnumMemberAttribute()]
        CredentialCheckResultTrue = 0,

        [EnumMemberAttribute()]
        CredentialCheckResultFalse = 1,

        [EnumMemberAttribute()]
        CredentialCheckResultUnknown = 2,

        [EnumMemberAttribute()]
        CredentialCheckResultError = 3,
    }
}
