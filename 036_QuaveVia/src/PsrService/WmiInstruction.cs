namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="WmiInstruction", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class WmiInstruction : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.WmiClass WmiClass { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Filter { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> SelectedFields { get; set; }
        
        public string DisplayName { get; set; }
    }
}
