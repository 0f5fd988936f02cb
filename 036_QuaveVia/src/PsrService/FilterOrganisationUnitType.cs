using System.Runtime.Serialization;

namespace QuaveVia.PsrService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name = "FilterOrganisationUnitType", Namespace = "http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public enum FilterOrganisationUnitType
    {
        [EnumMemberAttribute()]
        FilterOrganisationUnitTypeUser = 0,

        [EnumMemberAttribute()]
        FilterOrganisationUnitTypeGroup = 1,

        [EnumMemberAttribute()]
        FilterOrganisationUnitTypeLightUser = 2
    }
}
