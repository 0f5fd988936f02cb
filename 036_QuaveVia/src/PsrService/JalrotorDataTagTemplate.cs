namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDataTagTemplate", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDataTagTemplate : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TemplateGroupId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TargetId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<System.Guid> TagIds { get; set; }
    }
}
