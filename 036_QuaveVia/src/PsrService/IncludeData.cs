namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="IncludeData", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    public enum IncludeData : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        None,
    }
}
