namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ServerKeyType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public enum ServerKeyType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Software,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Pkcs11,
    }
}
