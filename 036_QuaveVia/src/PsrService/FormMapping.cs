namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FormMapping", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class FormMapping : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorDiscoveredAccountSourceType DiscoveredType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid FormularId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<FormFieldMapping> FormFieldMapping { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DiscoveredFieldNameForResetName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DiscoveredFieldPathForResetName { get; set; }
    }
}
