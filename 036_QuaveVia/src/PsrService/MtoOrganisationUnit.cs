namespace QuaveVia.PsrService {
    /// <summary>
    /// Digitaler Identität im Messsystem
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="MtoOrganisationUnit", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOrganisationUnitUser))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(MtoOrganisationUnitGroup))]
    public abstract class MtoOrganisationUnit : MtoData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ActiveDirectoryObjektIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private MtoActiveDirectoryProfile ActiveDirectoryProfileField;
        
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
        public void SetInfoFromOrganisationUnit(MtoOrganisationUnit sourceOrganisationUnit)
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

            if (this is MtoOrganisationUnitUser && sourceOrganisationUnit is MtoOrganisationUnitUser)
            {
                ((MtoOrganisationUnitUser)this).ActiveDirectoryDomain = ((MtoOrganisationUnitUser)sourceOrganisationUnit).ActiveDirectoryDomain;
                ((MtoOrganisationUnitUser)this).Country = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Country;
                ((MtoOrganisationUnitUser)this).Description = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Description;
                ((MtoOrganisationUnitUser)this).FirstName = ((MtoOrganisationUnitUser)sourceOrganisationUnit).FirstName;
                ((MtoOrganisationUnitUser)this).HasToChangePasswordOnNextLogin = ((MtoOrganisationUnitUser)sourceOrganisationUnit).HasToChangePasswordOnNextLogin;
                ((MtoOrganisationUnitUser)this).Initials = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Initials;
                ((MtoOrganisationUnitUser)this).Language = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Language;
                ((MtoOrganisationUnitUser)this).LastLoginUtc = ((MtoOrganisationUnitUser)sourceOrganisationUnit).LastLoginUtc;
                ((MtoOrganisationUnitUser)this).LastName = ((MtoOrganisationUnitUser)sourceOrganisationUnit).LastName;
                ((MtoOrganisationUnitUser)this).LastPasswordChangeUtc = ((MtoOrganisationUnitUser)sourceOrganisationUnit).LastPasswordChangeUtc;
                ((MtoOrganisationUnitUser)this).Mail = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Mail;
                ((MtoOrganisationUnitUser)this).Mobilephone = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Mobilephone;
                ((MtoOrganisationUnitUser)this).Office = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Office;
                ((MtoOrganisationUnitUser)this).Phone = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Phone;
                ((MtoOrganisationUnitUser)this).Place = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Place;
                ((MtoOrganisationUnitUser)this).Province = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Province;
                ((MtoOrganisationUnitUser)this).RestrictiveUser = ((MtoOrganisationUnitUser)sourceOrganisationUnit).RestrictiveUser;
                ((MtoOrganisationUnitUser)this).Street = ((MtoOrganisationUnitUser)sourceOrganisationUnit).Street;
                ((MtoOrganisationUnitUser)this).UserName = ((MtoOrganisationUnitUser)sourceOrganisationUnit).UserName;
                ((MtoOrganisationUnitUser)this).UserType = ((MtoOrganisationUnitUser)sourceOrganisationUnit).UserType;
                ((MtoOrganisationUnitUser)this).ZipCode = ((MtoOrganisationUnitUser)sourceOrganisationUnit).ZipCode;
            }

            if (this is MtoOrganisationUnitGroup && sourceOrganisationUnit is MtoOrganisationUnitGroup)
            {
                ((MtoOrganisationUnitGroup)this).ActiveDirectoryDomain = ((MtoOrganisationUnitGroup)sourceOrganisationUnit).ActiveDirectoryDomain;
                ((MtoOrganisationUnitGroup)this).Description = ((MtoOrganisationUnitGroup)sourceOrganisationUnit).Description;
                ((MtoOrganisationUnitGroup)this).GroupName = ((MtoOrganisationUnitGroup)sourceOrganisationUnit).GroupName;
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
        public MtoActiveDirectoryProfile ActiveDirectoryProfile {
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
