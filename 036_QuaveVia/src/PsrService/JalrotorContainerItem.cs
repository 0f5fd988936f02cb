namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorContainerItem", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorContainerItem : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerItemType ContainerItemType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Position { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NoPermission { get; set; }
    }
}
