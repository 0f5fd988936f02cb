namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionIntegerExt", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionIntegerExt : MtoOptionInteger {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ValueMinInteger { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ValueMaxInteger { get; set; }
    }
}
