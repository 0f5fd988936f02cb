namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionFile", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionFile : JalrotorOption {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueFilePath { get; set; }
    }
}
