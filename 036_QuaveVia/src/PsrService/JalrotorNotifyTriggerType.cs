namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoNotifyTriggerType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum JalrotorNotifyTriggerType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warning,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MmcOnly,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Content,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        OrganisationUnit,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Application,
    }
}
