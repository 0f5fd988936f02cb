namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectByString", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ListFilterObjectContent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ListFilterObjectDocumentExtension))]
    public class ListFilterObjectByString : ListFilterObject {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Search { get; set; }
    }
}
