namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorApplication", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorApplication : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorApplicationType ApplicationType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationSettings { get; set; }
    }
}
