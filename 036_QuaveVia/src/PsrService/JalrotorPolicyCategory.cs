namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoPolicyCategory", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum JalrotorPolicyCategory : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Password,
    }
}
