namespace QuaveVia.PsrService {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PsrEventSources", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum PsrEventSources {
        
        /// <remarks/>
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Administration,
    }
}
