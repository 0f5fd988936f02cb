namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDataTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDataTag : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TagId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorTag Tag { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> OrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnit OrganisationUnit { get; set; }
    }
}
