using AlleRo;

namespace QuaveVia.PsrService {
    /// <summary>
    /// Daten des SealKeyLifeCycle
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoSealKeyRelease", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class JalrotorSealKeyRelease : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string BreakDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> BreakTimeStampUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorEntityState EntityStateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorData LegitimateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid LegitimateIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private byte[] LegitimateSealKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ReactionDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ReactionTimeStampUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorData ReleaseField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ReleaseIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RequestDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime RequestTimeStampUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorSealKey SealKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid SealKeyIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorSealState StateField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private SyncOperation SyncOperationField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid TransactionIdField;

        /// <summary>
        /// Anfragezeitpunkt der Freigabe
        /// </summary>
        public System.DateTime RequestTimeStamp { 
            get { return RequestTimeStampUtc.ToLocalTime();}
            set {
                var convertedDate =  (value.CorrectDateTimeKind()).ToUniversalTime();
                if (RequestTimeStampUtc.Equals(convertedDate))
                    return;
                RequestTimeStampUtc = convertedDate;
                RaisePropertyChanged("RequestTimeStamp");
            } 
        }

        /// <summary>
        /// Reaktionszeitpunkt der Freigabe
        /// </summary>
        public System.Nullable<System.DateTime> ReactionTimeStamp { 
            get { return ReactionTimeStampUtc?.ToLocalTime();}
            set {
                var convertedDate =  (value.CorrectDateTimeKind())?.ToUniversalTime();
                if (ReactionTimeStampUtc.Equals(convertedDate))
                    return;
                ReactionTimeStampUtc = convertedDate;
                RaisePropertyChanged("ReactionTimeStamp");
            } 
        }

        /// <summary>
        /// Ablehnungszeitpunkt der Freigabe
        /// </summary>
        public System.Nullable<System.DateTime> BreakTimeStamp { 
            get { return BreakTimeStampUtc?.ToLocalTime();}
            set {
                var convertedDate =  (value.CorrectDateTimeKind())?.ToUniversalTime();
                if (BreakTimeStampUtc.Equals(convertedDate))
                    return;
                BreakTimeStampUtc = convertedDate;
                RaisePropertyChanged("BreakTimeStamp");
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
        /// Ablehnungsbeschreibung
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string BreakDescription {
            get {
                return this.BreakDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.BreakDescriptionField, value) != true)) {
                    this.BreakDescriptionField = value;
                    this.RaisePropertyChanged("BreakDescription");
                }
            }
        }
        
        /// <summary>
        /// Ablehnungszeitpunkt der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> BreakTimeStampUtc {
            get {
                return this.BreakTimeStampUtcField;
            }
            set {
                if ((this.BreakTimeStampUtcField.Equals(value) != true)) {
                    this.BreakTimeStampUtcField = value;
                    this.RaisePropertyChanged("BreakTimeStampUtc");
                }
            }
        }
        
        /// <summary>
        /// Datenzustand
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorEntityState EntityState {
            get {
                return this.EntityStateField;
            }
            set {
                if ((this.EntityStateField.Equals(value) != true)) {
                    this.EntityStateField = value;
                    this.RaisePropertyChanged("EntityState");
                }
            }
        }
        
        /// <summary>
        /// Id
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Id {
            get {
                return this.IdField;
            }
            set {
                if ((this.IdField.Equals(value) != true)) {
                    this.IdField = value;
                    this.RaisePropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Legitimator der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Legitimate {
            get {
                return this.LegitimateField;
            }
            set {
                if ((object.ReferenceEquals(this.LegitimateField, value) != true)) {
                    this.LegitimateField = value;
                    this.RaisePropertyChanged("Legitimate");
                }
            }
        }
        
        /// <summary>
        /// Id des Legitimator der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LegitimateId {
            get {
                return this.LegitimateIdField;
            }
            set {
                if ((this.LegitimateIdField.Equals(value) != true)) {
                    this.LegitimateIdField = value;
                    this.RaisePropertyChanged("LegitimateId");
                }
            }
        }
        
        /// <summary>
        /// Freigabe Schlüssel des Legitimator der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] LegitimateSealKey {
            get {
                return this.LegitimateSealKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.LegitimateSealKeyField, value) != true)) {
                    this.LegitimateSealKeyField = value;
                    this.RaisePropertyChanged("LegitimateSealKey");
                }
            }
        }
        
        /// <summary>
        /// Reaktionsbeschreibung
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ReactionDescription {
            get {
                return this.ReactionDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.ReactionDescriptionField, value) != true)) {
                    this.ReactionDescriptionField = value;
                    this.RaisePropertyChanged("ReactionDescription");
                }
            }
        }
        
        /// <summary>
        /// Reaktionszeitpunkt der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ReactionTimeStampUtc {
            get {
                return this.ReactionTimeStampUtcField;
            }
            set {
                if ((this.ReactionTimeStampUtcField.Equals(value) != true)) {
                    this.ReactionTimeStampUtcField = value;
                    this.RaisePropertyChanged("ReactionTimeStampUtc");
                }
            }
        }
        
        /// <summary>
        /// Freigabeanfrage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Release {
            get {
                return this.ReleaseField;
            }
            set {
                if ((object.ReferenceEquals(this.ReleaseField, value) != true)) {
                    this.ReleaseField = value;
                    this.RaisePropertyChanged("Release");
                }
            }
        }
        
        /// <summary>
        /// Id der Freigabeanfrage
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ReleaseId {
            get {
                return this.ReleaseIdField;
            }
            set {
                if ((this.ReleaseIdField.Equals(value) != true)) {
                    this.ReleaseIdField = value;
                    this.RaisePropertyChanged("ReleaseId");
                }
            }
        }
        
        /// <summary>
        /// Anfragebeschreibung
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RequestDescription {
            get {
                return this.RequestDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.RequestDescriptionField, value) != true)) {
                    this.RequestDescriptionField = value;
                    this.RaisePropertyChanged("RequestDescription");
                }
            }
        }
        
        /// <summary>
        /// Anfragezeitpunkt der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime RequestTimeStampUtc {
            get {
                return this.RequestTimeStampUtcField;
            }
            set {
                if ((this.RequestTimeStampUtcField.Equals(value) != true)) {
                    this.RequestTimeStampUtcField = value;
                    this.RaisePropertyChanged("RequestTimeStampUtc");
                }
            }
        }
        
        /// <summary>
        /// Freigabeschlüssel, der den Lebenszyklus bestimmt
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorSealKey SealKey {
            get {
                return this.SealKeyField;
            }
            set {
                if ((object.ReferenceEquals(this.SealKeyField, value) != true)) {
                    this.SealKeyField = value;
                    this.RaisePropertyChanged("SealKey");
                }
            }
        }
        
        /// <summary>
        /// Id des Freigabeschlüssel, der den Lebenszyklus bestimmt
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SealKeyId {
            get {
                return this.SealKeyIdField;
            }
            set {
                if ((this.SealKeyIdField.Equals(value) != true)) {
                    this.SealKeyIdField = value;
                    this.RaisePropertyChanged("SealKeyId");
                }
            }
        }
        
        /// <summary>
        /// Status der Freigabe
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorSealState State {
            get {
                return this.StateField;
            }
            set {
                if ((this.StateField.Equals(value) != true)) {
                    this.StateField = value;
                    this.RaisePropertyChanged("State");
                }
            }
        }
        
        /// <summary>
        /// Synchronisationsstatus
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public SyncOperation SyncOperation {
            get {
                return this.SyncOperationField;
            }
            set {
                if ((this.SyncOperationField.Equals(value) != true)) {
                    this.SyncOperationField = value;
                    this.RaisePropertyChanged("SyncOperation");
                }
            }
        }
        
        /// <summary>
        /// Transaktions Id
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid TransactionId {
            get {
                return this.TransactionIdField;
            }
            set {
                if ((this.TransactionIdField.Equals(value) != true)) {
                    this.TransactionIdField = value;
                    this.RaisePropertyChanged("TransactionId");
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
