namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDiscoveredComputer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDiscoveredComputer : JalrotorDiscoveredAccountSource {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Hostname { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Ip { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MacAddress { get; set; }
    }
}
