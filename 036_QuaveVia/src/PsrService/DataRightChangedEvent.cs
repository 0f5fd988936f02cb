namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataRightChangedEvent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class DataRightChangedEvent : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType EntityObjectType { get; set; }
    }
}
