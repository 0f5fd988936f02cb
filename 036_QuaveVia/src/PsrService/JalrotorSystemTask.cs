namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoSystemTask", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    public class JalrotorSystemTask : SystemTaskBase {
    }
}
