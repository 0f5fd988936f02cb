namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoSealKey", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorSealKey : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LegitimateId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] SealKey { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.JalrotorSealKeyRelease> KeyReleases { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Required { get; set; }
    }
}
