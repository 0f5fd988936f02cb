namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorDataBinding", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorDataBinding : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ParentDataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new AlleRo.JalrotorEntityObjectType DataType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData ParentData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType ParentDataType { get; set; }
    }
}
