namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorPasswordResetScript", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorPasswordResetScript : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MtoPasswordResetScriptType ScriptType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer CredentialsContainer { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CredentialsContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid PasswordResetId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ScriptDelay { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CustomScriptName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> ScriptSwitchs { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MtoPasswordResetScriptParameter> ScriptParams { get; set; }
    }
}
