namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskDiscoverService", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    public class SystemTaskDiscoverService : JalrotorSystemTask {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TaskSettings Settings { get; set; }
        
        [System.SerializableAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskDiscoverService.TaskSettings", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
        public class TaskSettings : object {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Guid CredentialContainerId { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Guid ServerKeyId { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public ComputerScanMethods ComputerScanMethods { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public AlleRo.NetworkFilter NetworkFilter { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string Domain { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool OnlyDiscoverComputersInDomain { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Collections.Generic.List<WmiInstruction> WmiInstructions { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Collections.Generic.List<AdInstruction> AdInstructions { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool DiscoveryLocalWindowsUsersOfServices { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool DiscoverAdUsersOfServices { get; set; }
        }
    }
}
