namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContainerHistory", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class ContainerHistory : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer Container { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ContainerItemHistory> ItemHistoryBindings { get; set; }
    }
}
