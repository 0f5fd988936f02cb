namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PsrIncludeBehaviour", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    public class PsrIncludeBehaviour : object {
        public PsrIncludeBehaviour(params IncludeData[] includes) {
            Includes = new System.Collections.Generic.List<IncludeData>(includes);
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<IncludeData> Includes { get; set; }
    }
}
