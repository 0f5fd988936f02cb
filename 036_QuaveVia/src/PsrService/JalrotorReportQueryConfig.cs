namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorReportQueryConfig", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorReportQueryConfig : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ConfigName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MtoReportTypes ReportType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PsrResourceLanguages ReportLanguage { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListFilter Filter { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> GuidForFilteringPurposes { get; set; }

        public override string DataName() {
            return ConfigName;
        }
    }
}
