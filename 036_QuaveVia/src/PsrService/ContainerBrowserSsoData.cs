namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContainerBrowserSsoData", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class ContainerBrowserSsoData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> Urls { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContainerName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContainerUserName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Autofill { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Autosubmit { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MatchSubdomain { get; set; }
    }
}
