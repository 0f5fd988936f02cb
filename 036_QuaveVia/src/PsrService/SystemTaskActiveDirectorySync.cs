namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskActiveDirectorySync", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    public class SystemTaskActiveDirectorySync : JalrotorSystemTask {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TaskSettings Settings { get; set; }
        
        [System.SerializableAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskActiveDirectorySync.TaskSettings", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
        public class TaskSettings : object {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Guid ActiveDirectoryProfileId { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string ActiveDirectoryProfileName { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public JalrotorOrganisationUnitUserType NewUsersType { get; set; }
        }
    }
}
