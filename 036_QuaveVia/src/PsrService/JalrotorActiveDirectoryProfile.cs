namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoActiveDirectoryProfile", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorActiveDirectoryProfile : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserDomain { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AdditionalUserDomains { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] UserPassword { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseSsl { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DirectSearch { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CnFilter { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool MasterKeyModus { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> MasterKeyUserId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnitUser MasterKeyUser { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MasterKeyAdditionalLegitimate> MasterKeyAdditionalLegitimates { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ServerKeyId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RadiusHost { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] RadiusSecret { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RadiusAuthPort { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RadiusAcctPort { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RadiusTimeout { get; set; }
    }
}
