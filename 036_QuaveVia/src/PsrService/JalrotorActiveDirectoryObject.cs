namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorActiveDirectoryObject", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorActiveDirectoryItem))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorActiveDirectoryUser))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorActiveDirectoryGroup))]
    public class JalrotorActiveDirectoryObject : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ObjectGuid { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorActiveDirectoryObjectType ObjectType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsChecked { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsEnabled { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Sync { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ObjectName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentName { get; set; }
    }
}
