namespace QuaveVia.PsrService {
    using AlleRo;
    
    
    /// <summary>
    /// Base of all server entities: identity, key, time stamps, bindings, rights and tags.
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorData", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorContainer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorContainerItem))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorPasswordReset))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorOrganisationUnit))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorRole))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorSeal))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorSealTemplate))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorServerKey))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorTag))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDiscoveredContainer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDiscoveredComputer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorActiveDirectoryProfile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorApplication))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorDataImage))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorLogbook))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorNotifyTriggerAlert))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorPolicy))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorReportQueryConfig))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorTemplateGroup))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskBase))]
    public abstract class JalrotorData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, AlleRo.INamedObject, AlleRo.IObjectWithId {
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] PublicKey { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime TimeStampUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValidTimeStampUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDataBinding> ParentDataBindings { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDataBinding> ChildDataBindings { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnit ChangedOrganisationUnit { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ChangedOrganisationUnitId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDataRight> DataRights { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DataStates DataStates { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorDataTag> DataTags { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorEntityState EntityState { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasTrigger { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasTriggerAlert { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsFavorite { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<JalrotorLogbook> LogbookEntries { get; set; }
        
        /// <summary>
        /// TimeStampUtc in local time
        /// </summary>
        public System.DateTime TimeStamp {
            get { return TimeStampUtc.ToLocalTime(); }
            set {
                var convertedDate = (value.CorrectDateTimeKind()).ToUniversalTime();
                if (TimeStampUtc.Equals(convertedDate))
                    return;
                TimeStampUtc = convertedDate;
                RaisePropertyChanged("TimeStamp");
            }
        }
        
        /// <summary>
        /// ValidTimeStampUtc in local time
        /// </summary>
        public System.Nullable<System.DateTime> ValidTimeStamp {
            get { return ValidTimeStampUtc?.ToLocalTime(); }
            set {
                var convertedDate = (value.CorrectDateTimeKind())?.ToUniversalTime();
                if (ValidTimeStampUtc.Equals(convertedDate))
                    return;
                ValidTimeStampUtc = convertedDate;
                RaisePropertyChanged("ValidTimeStamp");
            }
        }
        
        public virtual JalrotorEntityObjectType DataType() {
            return JalrotorEntityObjectType.EntityObjectTypeUnknown;
        }
        
        public virtual string DataTypeName() {
            return DataType().ToString();
        }
        
        public virtual string DataName() {
            return Id.ToString();
        }
        
        public virtual string ExtendedDataName() {
            return DataName();
        }
        
        public virtual string GetImageName() {
            return null;
        }
        
        public virtual bool IsModuleObject() {
            return false;
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
