using AlleRo;

namespace QuaveVia.PsrService {
    /// <summary>
    /// JalrotorOption vom Typ DateTime, ggf. verschlüsselt
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOptionDateTime", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public class MtoOptionDateTime : JalrotorOption {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ValueDateTimeUtcField;

        public System.DateTime ValueDateTime { 
            get { return ValueDateTimeUtc.ToLocalTime();}
            set {
                var convertedDate =  (value.CorrectDateTimeKind()).ToUniversalTime();
                if (ValueDateTimeUtc.Equals(convertedDate))
                    return;
                ValueDateTimeUtc = convertedDate;
                RaisePropertyChanged("ValueDateTime");
            } 
        }
    
        /// <summary>
        /// DateTime Wert der Option
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValueDateTimeUtc {
            get {
                return this.ValueDateTimeUtcField;
            }
            set {
                if ((this.ValueDateTimeUtcField.Equals(value) != true)) {
                    this.ValueDateTimeUtcField = value;
                    this.RaisePropertyChanged("ValueDateTimeUtc");
                }
            }
        }
    }
}
