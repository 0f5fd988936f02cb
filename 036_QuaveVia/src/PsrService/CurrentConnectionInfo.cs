namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CurrentConnectionInfo", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class CurrentConnectionInfo : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerIpAdress { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServerHostName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ConnectionTimeUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Latency { get; set; }
    }
}
