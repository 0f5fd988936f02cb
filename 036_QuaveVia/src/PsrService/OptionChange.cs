namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OptionChange", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class OptionChange : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Option { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public OptionOperation Operation { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Version NextReleaseVersion { get; set; }
    }
}
