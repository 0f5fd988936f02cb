namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDataObject", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDataObject : ListFilterObject {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorEntityObjectType DataObject { get; set; }
    }
}
