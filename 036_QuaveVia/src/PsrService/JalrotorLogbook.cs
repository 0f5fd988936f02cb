namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoLogbook", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorLogbook : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientComputerName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientIpAdress { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientUser { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new string DataName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new System.Nullable<AlleRo.JalrotorEntityObjectType> DataType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> DataActiveDirectoryProfileId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Info { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorLogbookEvent LogbookEvent { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> OrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnit OrganisationUnit { get; set; }
    }
}
