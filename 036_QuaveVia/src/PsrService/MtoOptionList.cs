namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionList", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionList : JalrotorOption {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueSelectedItem { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Items { get; set; }
    }
}
