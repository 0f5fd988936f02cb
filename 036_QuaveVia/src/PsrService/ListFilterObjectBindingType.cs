namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectBindingType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public enum ListFilterObjectBindingType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ParentBinding,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ChildBinding,
    }
}
