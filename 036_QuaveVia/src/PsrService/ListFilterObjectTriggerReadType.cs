namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectTriggerReadType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public enum ListFilterObjectTriggerReadType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoFilter,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotReadYet,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Read,
    }
}
