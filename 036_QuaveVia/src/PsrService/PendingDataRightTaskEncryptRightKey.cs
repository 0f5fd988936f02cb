namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PendingDataRightTaskEncryptRightKey", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class PendingDataRightTaskEncryptRightKey : PendingDataRightTask {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] EncryptedRightKeyForCurrentUser { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] LegitimatePublicKey { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] EncryptedRightKeyForLegitimate { get; set; }
    }
}
