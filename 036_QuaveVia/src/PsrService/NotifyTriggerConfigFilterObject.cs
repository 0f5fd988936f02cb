namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="NotifyTriggerConfigFilterObject", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class NotifyTriggerConfigFilterObject : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Include { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ObjectId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType ObjectType { get; set; }
    }
}
