namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CurrentConnection", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    public class CurrentConnection : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InitialCatalog { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientUser { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientComputerName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ClientInstanceId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientMacAdress { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionKey { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ClientOrganisationUnitId { get; set; }
    }
}
