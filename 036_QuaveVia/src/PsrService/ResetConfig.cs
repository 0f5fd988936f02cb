namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ResetConfig", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class ResetConfig : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TaskId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid OrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> TemplateGroupId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<System.Guid, PasswordConnectInfo> PasswordConnections { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<FormMapping> FormMappings { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CreatePasswordResets { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<System.Guid> TagIds { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorPasswordResetTrigger ResetTrigger { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ResetTriggerExpiredDays { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ResetUserId { get; set; }
    }
}
