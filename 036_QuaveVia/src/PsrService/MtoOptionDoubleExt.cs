namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionDoubleExt", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionDoubleExt : MtoOptionDouble {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ValueDoubleMin { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double ValueDoubleMax { get; set; }
    }
}
