namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrganisationUnitStructure", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class OrganisationUnitStructure : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnit OrganisationUnit { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorOrganisationUnit> ChildrenOrganisationUnits { get; set; }
    }
}
