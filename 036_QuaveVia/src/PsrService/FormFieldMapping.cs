namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="FormFieldMapping", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class FormFieldMapping : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldPath { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid FormularFieldId { get; set; }
    }
}
