namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskOfflineViewExport", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    public class SystemTaskOfflineViewExport : JalrotorSystemTask {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TaskSettings Settings { get; set; }
        
        /// <summary>
        /// The filter is edited in place, so its change is reported through the settings
        /// </summary>
        public override System.ComponentModel.INotifyPropertyChanged ISettings {
            get { return this.Settings; }
        }
        
        [System.SerializableAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskOfflineViewExport.TaskSettings", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
        public class TaskSettings : object, System.ComponentModel.INotifyPropertyChanged {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool IsNewExport { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Guid OrganisationUnit { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public byte[] EncryptedOrganisationUnitPrivateKey { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string HtmlPassword { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int AutoLogoutSeconds { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int DisplayedDataCount { get; set; }
            
            [System.Runtime.Serialization.OptionalFieldAttribute()]
            private ContainerListFilter FilterField;
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public ContainerListFilter Filter {
                get {
                    return this.FilterField;
                }
                set {
                    if ((object.ReferenceEquals(this.FilterField, value) != true)) {
                        this.FilterField = value;
                        this.RaisePropertyChanged("Filter");
                    }
                }
            }
            
            [field: System.NonSerializedAttribute()]
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
            
            protected void RaisePropertyChanged(string propertyName) {
                this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
