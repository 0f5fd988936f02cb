namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOption", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorOptionString))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionDateTime))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionBoolean))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionInteger))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionIntegerExt))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionDouble))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionDoubleExt))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionList))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionFolder))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionFile))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionTime))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionGlobalEncrypted))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionSigned))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOptionPassword))]
    public class JalrotorOption : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOptionGroup Group { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Category { get; set; }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> DataId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ParentDataId { get; set; }
    }
}
