using System;
using System.Runtime.Serialization;

namespace QuaveVia.PsrService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "DataStates", Namespace = "http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [Flags]
    public enum DataStates
    {
        [EnumMemberAttribute()]
        StateActive = 1,

        [EnumMemberAttribute()]
        StateHistory = 2,

        [EnumMemberAttribute()]
        StateDeleted = 4,
    }
}
