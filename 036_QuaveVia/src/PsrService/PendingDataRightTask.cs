namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PendingDataRightTask", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(PendingDataRightTaskEncryptRightKey))]
    public class PendingDataRightTask : object {
    }
}
