namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoginData", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class LoginData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Domain { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Username { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Password { get; set; }
    }
}
