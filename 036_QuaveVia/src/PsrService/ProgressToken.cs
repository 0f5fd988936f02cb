namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProgressToken", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class ProgressToken : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TokenIdentity { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string TokenName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Action { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ActionType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsFinished { get; set; }
    }
}
