namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorPolicy", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorPolicy : JalrotorData, TorsaRo.IJalrotorPolicy {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PasswordLenght { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UpperCase { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LowerCase { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Numbers { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SpecialChars { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SpecialCharList { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SimilarChars { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NotAllowedChars { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string NotAllowedPasswords { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NotAllowedPasswordUsername { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int NotAllowedPasswordCount { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RequiredCategories { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinimumPasswordQuality { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Space { get; set; }
    }
}
