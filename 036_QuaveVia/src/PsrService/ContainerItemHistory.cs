namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContainerItemHistory", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class ContainerItemHistory : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CompareItemId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerItem ContainerItem { get; set; }
    }
}
