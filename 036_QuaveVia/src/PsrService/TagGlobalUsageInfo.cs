using AlleRo;

namespace QuaveVia.PsrService {
    /// <summary>
    /// Klasse TagGlobalUsageInfo ruft die Verfügbarkeit und den Verlauf eines Stammdatums auf 
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="TagGlobalUsageInfo", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class TagGlobalUsageInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int CountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastUsageUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TagIdField;

        public System.DateTime LastUsage { 
            get { return LastUsageUtc.ToLocalTimeIgnoreMinValue();}
            set {
                var convertedDate =  (value.CorrectDateTimeKind()).ToUniversalTime();
                if (LastUsageUtc.Equals(convertedDate))
                    return;
                LastUsageUtc = convertedDate;
                RaisePropertyChanged("LastUsage");
            } 
        }

        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

         /// <summary>
        /// Datenmengen, die auf das jeweilige Stammdatenelement referenzieren
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Count {
            get {
                return this.CountField;
            }
            set {
                if ((this.CountField.Equals(value) != true)) {
                    this.CountField = value;
                    this.RaisePropertyChanged("Count");
                }
            }
        }
        
        /// <summary>
        /// der letzte Verwendungszeitstempel
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastUsageUtc {
            get {
                return this.LastUsageUtcField;
            }
            set {
                if ((this.LastUsageUtcField.Equals(value) != true)) {
                    this.LastUsageUtcField = value;
                    this.RaisePropertyChanged("LastUsageUtc");
                }
            }
        }
        
        /// <summary>
        /// der Name des Stammdatums
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {
            get {
                return this.NameField;
            }
            set {
                if ((object.ReferenceEquals(this.NameField, value) != true)) {
                    this.NameField = value;
                    this.RaisePropertyChanged("Name");
                }
            }
        }
        
        /// <summary>
        /// Id des Stammdatums
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TagId {
            get {
                return this.TagIdField;
            }
            set {
                if ((this.TagIdField.Equals(value) != true)) {
                    this.TagIdField = value;
                    this.RaisePropertyChanged("TagId");
                }
            }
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
