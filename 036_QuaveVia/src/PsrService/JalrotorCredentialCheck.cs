namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorCredentialCheck", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorCredentialCheck : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CredentialCheckResult Result { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastError { get; set; }
    }
}
