namespace QuaveVia.PsrService {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="WmiClass", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum WmiClass {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WindowsUserAccount,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Win32Service,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Win32ScheduledJob,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Win32UserDesktop,
    }
}
