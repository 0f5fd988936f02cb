namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="DataRightTemplateTarget", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class DataRightTemplateTarget : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Target { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DataRightTemplateTarget Parent { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<AlleRo.JalrotorEntityObjectType> DataType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDataRightTemplate> Templates { get; set; }
    }
}
