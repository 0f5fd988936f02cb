namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOrganisationUnitUser", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorOrganisationUnitUser : JalrotorOrganisationUnit {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActiveDirectoryDomain { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Country { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasToChangePasswordOnNextLogin { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Initials { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Language { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastLoginUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LastName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> LastPasswordChangeUtc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Mail { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Mobilephone { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Office { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Phone { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Place { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Province { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool RestrictiveUser { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Street { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorOrganisationUnitUserType UserType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ZipCode { get; set; }
        
        /// <summary>
        /// LastLoginUtc in local time
        /// </summary>
        public System.Nullable<System.DateTime> LastLogin {
            get { return LastLoginUtc?.ToLocalTime(); }
            set {
                var convertedDate = (AlleRo.HelperExtensions.CorrectDateTimeKind(value))?.ToUniversalTime();
                if (LastLoginUtc.Equals(convertedDate))
                    return;
                LastLoginUtc = convertedDate;
                RaisePropertyChanged("LastLogin");
            }
        }
        
        /// <summary>
        /// LastPasswordChangeUtc in local time
        /// </summary>
        public System.Nullable<System.DateTime> LastPasswordChange {
            get { return LastPasswordChangeUtc?.ToLocalTime(); }
            set {
                var convertedDate = (AlleRo.HelperExtensions.CorrectDateTimeKind(value))?.ToUniversalTime();
                if (LastPasswordChangeUtc.Equals(convertedDate))
                    return;
                LastPasswordChangeUtc = convertedDate;
                RaisePropertyChanged("LastPasswordChange");
            }
        }

        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeUser;
        }

        public override string DataName() {
            return UserName;
        }
    }
}
