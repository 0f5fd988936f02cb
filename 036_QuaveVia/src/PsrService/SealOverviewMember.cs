namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SealOverviewMember", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class SealOverviewMember : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> LegitimateId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsRole { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsNoRight { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RequireUserAction { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SealCurrentState State { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorSealKeyRelease> ReleaseKeys { get; set; }
    }
}
