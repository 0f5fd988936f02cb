namespace QuaveVia.PsrService {
    /// <summary>
    /// Digitaler Identität im Messsystem
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOrganisationUnit", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorOrganisationUnitUser))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorOrganisationUnitGroup))]
    public abstract class JalrotorOrganisationUnit : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ActiveDirectoryObjektIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorActiveDirectoryProfile ActiveDirectoryProfileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ActiveDirectoryProfileIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ActiveDirectorySyncField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ColorField;

        public bool IsDeactivated {
            get {
                if(!ValidTimeStamp.HasValue)
                {
                    return false;
                }
                return ValidTimeStamp.Value < System.DateTime.Now;
            }
        }



        /// <summary>
        /// Kopiert Informationen von einer anderen Organisationseinheit
        /// </summary>
        public void SetInfoFromOrganisationUnit(JalrotorOrganisationUnit sourceOrganisationUnit)
        {
            Id = sourceOrganisationUnit.Id;
            ParentDataBindings = sourceOrganisationUnit.ParentDataBindings; 
            PublicKey = sourceOrganisationUnit.PublicKey;
            TimeStampUtc = sourceOrganisationUnit.TimeStampUtc;
            ValidTimeStampUtc = sourceOrganisationUnit.ValidTimeStampUtc;
            ActiveDirectoryObjektId = sourceOrganisationUnit.ActiveDirectoryObjektId;
            ActiveDirectoryProfile = sourceOrganisationUnit.ActiveDirectoryProfile;
            ActiveDirectoryProfileId = sourceOrganisationUnit.ActiveDirectoryProfileId;
            ActiveDirectorySync = sourceOrganisationUnit.ActiveDirectorySync;
            ChangedOrganisationUnit = sourceOrganisationUnit.ChangedOrganisationUnit;
            ChangedOrganisationUnitId = sourceOrganisationUnit.ChangedOrganisationUnitId;
            ChildDataBindings = sourceOrganisationUnit.ChildDataBindings;
            Color = sourceOrganisationUnit.Color;
            DataRights = sourceOrganisationUnit.DataRights;
            DataStates = sourceOrganisationUnit.DataStates;
            DataTags = sourceOrganisationUnit.DataTags;
            EntityState = sourceOrganisationUnit.EntityState;
            ExtensionData = sourceOrganisationUnit.ExtensionData;
            HasTrigger = sourceOrganisationUnit.HasTrigger;
            HasTriggerAlert = sourceOrganisationUnit.HasTriggerAlert;
            IsFavorite = sourceOrganisationUnit.IsFavorite;
            LogbookEntries = sourceOrganisationUnit.LogbookEntries;
            ParentDataBindings = sourceOrganisationUnit.ParentDataBindings;
            TimeStampUtc = sourceOrganisationUnit.TimeStampUtc;

            if (this is JalrotorOrganisationUnitUser && sourceOrganisationUnit is JalrotorOrganisationUnitUser)
            {
                ((JalrotorOrganisationUnitUser)this).ActiveDirectoryDomain = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).ActiveDirectoryDomain;
                ((JalrotorOrganisationUnitUser)this).Country = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Country;
                ((JalrotorOrganisationUnitUser)this).Description = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Description;
                ((JalrotorOrganisationUnitUser)this).FirstName = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).FirstName;
                ((JalrotorOrganisationUnitUser)this).HasToChangePasswordOnNextLogin = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).HasToChangePasswordOnNextLogin;
                ((JalrotorOrganisationUnitUser)this).Initials = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Initials;
                ((JalrotorOrganisationUnitUser)this).Language = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Language;
                ((JalrotorOrganisationUnitUser)this).LastLoginUtc = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).LastLoginUtc;
                ((JalrotorOrganisationUnitUser)this).LastName = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).LastName;
                ((JalrotorOrganisationUnitUser)this).LastPasswordChangeUtc = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).LastPasswordChangeUtc;
                ((JalrotorOrganisationUnitUser)this).Mail = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Mail;
                ((JalrotorOrganisationUnitUser)this).Mobilephone = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Mobilephone;
                ((JalrotorOrganisationUnitUser)this).Office = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Office;
                ((JalrotorOrganisationUnitUser)this).Phone = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Phone;
                ((JalrotorOrganisationUnitUser)this).Place = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Place;
                ((JalrotorOrganisationUnitUser)this).Province = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Province;
                ((JalrotorOrganisationUnitUser)this).RestrictiveUser = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).RestrictiveUser;
                ((JalrotorOrganisationUnitUser)this).Street = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).Street;
                ((JalrotorOrganisationUnitUser)this).UserName = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).UserName;
                ((JalrotorOrganisationUnitUser)this).UserType = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).UserType;
                ((JalrotorOrganisationUnitUser)this).ZipCode = ((JalrotorOrganisationUnitUser)sourceOrganisationUnit).ZipCode;
            }

            if (this is JalrotorOrganisationUnitGroup && sourceOrganisationUnit is JalrotorOrganisationUnitGroup)
            {
                ((JalrotorOrganisationUnitGroup)this).ActiveDirectoryDomain = ((JalrotorOrganisationUnitGroup)sourceOrganisationUnit).ActiveDirectoryDomain;
                ((JalrotorOrganisationUnitGroup)this).Description = ((JalrotorOrganisationUnitGroup)sourceOrganisationUnit).Description;
                ((JalrotorOrganisationUnitGroup)this).GroupName = ((JalrotorOrganisationUnitGroup)sourceOrganisationUnit).GroupName;
            }

        }


        /// <summary>
        /// Referenz auf das Active Directory-Objekt
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ActiveDirectoryObjektId {
            get {
                return this.ActiveDirectoryObjektIdField;
            }
            set {
                if ((this.ActiveDirectoryObjektIdField.Equals(value) != true)) {
                    this.ActiveDirectoryObjektIdField = value;
                    this.RaisePropertyChanged("ActiveDirectoryObjektId");
                }
            }
        }
        
        /// <summary>
        /// Profile über die der User/Gruppe mit dem Active Directory syncronisiert
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorActiveDirectoryProfile ActiveDirectoryProfile {
            get {
                return this.ActiveDirectoryProfileField;
            }
            set {
                if ((object.ReferenceEquals(this.ActiveDirectoryProfileField, value) != true)) {
                    this.ActiveDirectoryProfileField = value;
                    this.RaisePropertyChanged("ActiveDirectoryProfile");
                }
            }
        }
        
        /// <summary>
        /// Referenz auf Profile über die der User/Gruppe mit dem Active Directory syncronisiert
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ActiveDirectoryProfileId {
            get {
                return this.ActiveDirectoryProfileIdField;
            }
            set {
                if ((this.ActiveDirectoryProfileIdField.Equals(value) != true)) {
                    this.ActiveDirectoryProfileIdField = value;
                    this.RaisePropertyChanged("ActiveDirectoryProfileId");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ActiveDirectorySync {
            get {
                return this.ActiveDirectorySyncField;
            }
            set {
                if ((this.ActiveDirectorySyncField.Equals(value) != true)) {
                    this.ActiveDirectorySyncField = value;
                    this.RaisePropertyChanged("ActiveDirectorySync");
                }
            }
        }
        
        /// <summary>
        /// Farbangabe in ARGB Form
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Color {
            get {
                return this.ColorField;
            }
            set {
                if ((this.ColorField.Equals(value) != true)) {
                    this.ColorField = value;
                    this.RaisePropertyChanged("Color");
                }
            }
        }
    }
}
