namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorForwardingRule", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorForwardingRule : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DescriptiveName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid OrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PsrEventSources Source { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorNotifyTriggerType NotifyTriggerMinimumEscalationLevel { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotifyTriggerReasons NotifyTriggerReasons { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AlleRo.JalrotorEntityObjectType> NotifyTriggerDataTypes { get; set; }
    }
}
