namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PasswortQualityInfo", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class PasswortQualityInfo : object {
        
        public PasswortQualityInfo(JalrotorContainer container, string pwPolicyName) {
            ContainerId = container.Id;
            ContainerName = container.DataName();
            PwPolicyName = pwPolicyName;
            PolicyErrors = new System.Collections.Generic.List<string>();
        }
        
        public PasswortQualityInfo(PasswortQualityInfo baseInfo, string itemName) {
            ContainerId = baseInfo.ContainerId;
            ContainerName = baseInfo.ContainerName;
            PwPolicyName = baseInfo.PwPolicyName;
            CurrentPolicyName = baseInfo.CurrentPolicyName;
            ItemName = itemName;
            PolicyErrors = new System.Collections.Generic.List<string>(baseInfo.PolicyErrors);
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ContainerName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ItemName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PwPolicyName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentPolicyName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> PolicyErrors { get; set; }
    }
}
