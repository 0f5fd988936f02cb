namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOrganisationUnitUserType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum JalrotorOrganisationUnitUserType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NormalUser,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        StructureBuilder,
    }
}
