namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionPassword", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionPassword : JalrotorOption {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] EncryptedPassword { get; set; }
    }
}
