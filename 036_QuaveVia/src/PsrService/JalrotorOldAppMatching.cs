namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorOldAppMatching", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorOldAppMatching : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PsrId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> AppUuid { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AdditionalData { get; set; }
    }
}
