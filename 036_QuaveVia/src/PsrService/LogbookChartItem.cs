namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogbookChartItem", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class LogbookChartItem : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeStamp { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Count { get; set; }
    }
}
