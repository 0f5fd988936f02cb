namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorNotifyTriggerConfig", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorNotifyTriggerConfig : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotifyTriggerReasons NotifyTriggerReason { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorNotifyTriggerType TriggerType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CheckRights { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<NotifyTriggerConfigFilterObject> ConfigFilterObjects { get; set; }
    }
}
