namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectContent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectContent : ListFilterObjectByString {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SearchTags { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SearchOrganisationUnits { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExtendedSearch { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ExactSearch { get; set; }
    }
}
