namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CorruptedPasswordErrorInfo", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class CorruptedPasswordErrorInfo : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasError { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorContainer> CorruptedContainers { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<RepairableContainerItem> RepairableContainerItems { get; set; }
    }
}
