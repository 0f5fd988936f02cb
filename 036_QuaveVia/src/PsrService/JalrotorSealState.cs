namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoSealState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum JalrotorSealState : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestOpen,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestGrant,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RequestDecline,
    }
}
