namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorContainerInfoField", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorContainerInfoField : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.MtoContainerInfoFieldType FieldType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Text { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValueDate { get; set; }
    }
}
