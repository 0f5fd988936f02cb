namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PsrBehaviours", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    public class PsrBehaviours : object {
        public PsrBehaviours(PsrIncludeBehaviour includeBehaviour) {
            IncludeBehaviour = includeBehaviour;
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PsrIncludeBehaviour IncludeBehaviour { get; set; }
    }
}
