namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDataRightTemplate", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDataRightTemplate : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LegitimateId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Rights Rights { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OwnerRight { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Target { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TargetId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TemplateGroupId { get; set; }
    }
}
