namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoContainerType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum JalrotorContainerType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerPassword,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerFormular,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContainerDocument,
    }
}
