namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AsymmetricRightKey", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class AsymmetricRightKey : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] PublicKey { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] EncryptedPrivateKey { get; set; }
    }
}
