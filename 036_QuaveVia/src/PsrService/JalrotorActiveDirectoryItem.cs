namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorActiveDirectoryItem", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class JalrotorActiveDirectoryItem : JalrotorActiveDirectoryObject {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorActiveDirectoryObject ActiveDirectoryObject { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ActiveDirectoryItemStatus Status { get; set; }
    }
}
