namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TriggerConfigResult", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public enum TriggerConfigResult : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoRessourceConfigured = 0,
    }
}
