namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DiscoveryStartArguments", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class DiscoveryStartArguments : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DiscoveryTaskId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SynchronizeWithDatabase { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public LoginData Credentials { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ComputerScanMethods ComputerScanMethods { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.NetworkFilter NetworkFilter { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<WmiInstruction> WmiInstructions { get; set; }
    }
}
