namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorSealTemplateLegitimate", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorSealTemplateLegitimate : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CanRelease { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsSealed { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LegitimateId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Required { get; set; }
    }
}
