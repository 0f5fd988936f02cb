namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorContainerItem", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorContainerItem : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerItemType ContainerItemType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Position { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool NoPermission { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ContainerId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer Container { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> BaseContainerItemId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainerItem BaseContainerItem { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValueDateUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> ValueBool { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> ValueInt { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<decimal> ValueDecimal { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ValueHash { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Mandatory { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MinLength { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxLength { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Regex { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AllowedChars { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowOnlyGeneratedPasswords { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SecretValueRequiredReason { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> PolicyId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorPolicy Policy { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CheckPolicy { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Quality { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> ListItems { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public MtoContainerItemDescHighlight ContainerItemDescHighlightType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HideInUi { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OldVersionFieldName { get; set; }
        
        /// <summary>
        /// ValueDateUtc in local time
        /// </summary>
        public System.Nullable<System.DateTime> ValueDate {
            get { return ValueDateUtc?.ToLocalTime(); }
            set {
                var convertedDate = (AlleRo.HelperExtensions.CorrectDateTimeKind(value))?.ToUniversalTime();
                if (ValueDateUtc.Equals(convertedDate))
                    return;
                ValueDateUtc = convertedDate;
                RaisePropertyChanged("ValueDate");
            }
        }
        
        public bool IsPasswordItem() => ContainerItemType == JalrotorContainerItemType.ContainerItemPassword || ContainerItemType == JalrotorContainerItemType.ContainerItemPasswordMemo;
        
        public bool IsOtpItem() => ContainerItemType == JalrotorContainerItemType.ContainerItemOtp;
        
        public bool IsEncrypted() => IsPasswordItem() || IsOtpItem();
    }
}
