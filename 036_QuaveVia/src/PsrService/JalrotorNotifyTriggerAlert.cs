namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorNotifyTriggerAlert", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorNotifyTriggerAlert : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new string DataName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public new System.Nullable<AlleRo.JalrotorEntityObjectType> DataType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Read { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorNotifyTriggerType TriggerType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotifyTriggerReasons TriggerReason { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Info { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TriggerOrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnit TriggerOrganisationUnit { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorNotifyTriggerAlertAdditionalData> AdditionalDatas { get; set; }
    }
}
