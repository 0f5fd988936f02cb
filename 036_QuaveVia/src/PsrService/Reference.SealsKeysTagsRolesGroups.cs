namespace QuaveVia.PsrService {
    using System.Runtime.Serialization;
    using System;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorSealTemplate", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorSealTemplate : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowMultiBreakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BreakRunTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.JalrotorSealTemplateLegitimate> LegitimatesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ReleaseRequiredAllField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReleaseRunTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RequiredReleasesField;
        
        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeSealTemplate;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.SealTemplate;
        }
        public override string DataName() {
            return Name;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            return "ImageTemplateSeal";
        }
        public JalrotorSealTemplate Clone() {
            return new JalrotorSealTemplate
            {
                AllowMultiBreak = AllowMultiBreak,
                BreakRunTime = BreakRunTime,
                Description = Description,
                Legitimates = Legitimates,
                Name = Name,
                ReleaseRequiredAll = ReleaseRequiredAll,
                ReleaseRunTime = ReleaseRunTime,
                RequiredReleases = RequiredReleases,
                Id = Id,
                ChangedOrganisationUnit = ChangedOrganisationUnit,
                ChangedOrganisationUnitId = ChangedOrganisationUnitId,
                ChildDataBindings = ChildDataBindings,
                DataRights = DataRights,
                DataStates = DataStates,
                DataTags = DataTags,
                ExtensionData = ExtensionData,
                HasTrigger = HasTrigger,
                HasTriggerAlert = HasTriggerAlert,
                IsFavorite = IsFavorite,
                LogbookEntries = LogbookEntries,
                ParentDataBindings = ParentDataBindings,
                PublicKey = PublicKey,
                TimeStamp = TimeStamp,
                ValidTimeStamp = ValidTimeStamp
            };
        }
        public override bool IsModuleObject() {
            return false;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowMultiBreak {
            get {
                return this.AllowMultiBreakField;
            }
            set {
                if ((this.AllowMultiBreakField.Equals(value) != true)) {
                    this.AllowMultiBreakField = value;
                    this.RaisePropertyChanged("AllowMultiBreak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BreakRunTime {
            get {
                return this.BreakRunTimeField;
            }
            set {
                if ((this.BreakRunTimeField.Equals(value) != true)) {
                    this.BreakRunTimeField = value;
                    this.RaisePropertyChanged("BreakRunTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.JalrotorSealTemplateLegitimate> Legitimates {
            get {
                return this.LegitimatesField;
            }
            set {
                if ((object.ReferenceEquals(this.LegitimatesField, value) != true)) {
                    this.LegitimatesField = value;
                    this.RaisePropertyChanged("Legitimates");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReleaseRequiredAll {
            get {
                return this.ReleaseRequiredAllField;
            }
            set {
                if ((this.ReleaseRequiredAllField.Equals(value) != true)) {
                    this.ReleaseRequiredAllField = value;
                    this.RaisePropertyChanged("ReleaseRequiredAll");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ReleaseRunTime {
            get {
                return this.ReleaseRunTimeField;
            }
            set {
                if ((this.ReleaseRunTimeField.Equals(value) != true)) {
                    this.ReleaseRunTimeField = value;
                    this.RaisePropertyChanged("ReleaseRunTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RequiredReleases {
            get {
                return this.RequiredReleasesField;
            }
            set {
                if ((this.RequiredReleasesField.Equals(value) != true)) {
                    this.RequiredReleasesField = value;
                    this.RaisePropertyChanged("RequiredReleases");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorServerKey", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorServerKey : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuaveVia.PsrService.ServerKeyType KeyTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectServerKey;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.ServerKey;
        }
        public override string DataName() {
            return Name;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            return "ImageServerKeyMulti";
        }
        public override bool IsModuleObject() {
            return false;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.ServerKeyType KeyType {
            get {
                return this.KeyTypeField;
            }
            set {
                if ((this.KeyTypeField.Equals(value) != true)) {
                    this.KeyTypeField = value;
                    this.RaisePropertyChanged("KeyType");
                }
            }
        }
        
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
    }
    
    [System.Diagnostics.DebuggerDisplayAttribute("Tag {NameField}")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorTag : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ColorField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int FilterUsageCountField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasChangedField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime LastFilterUsageUtcField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SystemTagField;
        
        public System.DateTime LastFilterUsage {
            get {return LastFilterUsageUtc.ToLocalTime();}
            set
            {
                var converted = AlleRo.HelperExtensions.CorrectDateTimeKind(value).ToUniversalTime();
                if (LastFilterUsageUtc.Equals(converted))
                    return;
                LastFilterUsageUtc = converted;
                RaisePropertyChanged("LastFilterUsage");
            }
        }
        
        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeTag;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.Tag;
        }
        public override string DataName() {
            return Name;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            return "ImageTagMulti";
        }
        public override bool IsModuleObject() {
            return false;
        }
        public override string ToString() {
            return Name;
        }
        public JalrotorTag Clone() {
            return MemberwiseClone() as JalrotorTag;
        }
        public void SetInfoFromTag(JalrotorTag sourceTag) {
            Color = sourceTag.Color;
            Description = sourceTag.Description;
            FilterUsageCount = sourceTag.FilterUsageCount;
            HasChanged = sourceTag.HasChanged;
            LastFilterUsageUtc = sourceTag.LastFilterUsageUtc;
            Name = sourceTag.Name;
            SystemTag = sourceTag.SystemTag;
            ChangedOrganisationUnitId = sourceTag.ChangedOrganisationUnitId;
            ChangedOrganisationUnit = sourceTag.ChangedOrganisationUnit;
            ChildDataBindings = sourceTag.ChildDataBindings;
            DataRights = sourceTag.DataRights;
            DataStates = sourceTag.DataStates;
            DataTags = sourceTag.DataTags;
            EntityState = sourceTag.EntityState;
            ExtensionData = sourceTag.ExtensionData;
            HasTrigger = sourceTag.HasTrigger;
            HasTriggerAlert = sourceTag.HasTriggerAlert;
            Id = sourceTag.Id;
            IsFavorite = sourceTag.IsFavorite;
            LogbookEntries = sourceTag.LogbookEntries;
            ParentDataBindings = sourceTag.ParentDataBindings;
            PublicKey = sourceTag.PublicKey;
            TimeStampUtc = sourceTag.TimeStampUtc;
            ValidTimeStampUtc = sourceTag.ValidTimeStampUtc;
        }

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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FilterUsageCount {
            get {
                return this.FilterUsageCountField;
            }
            set {
                if ((this.FilterUsageCountField.Equals(value) != true)) {
                    this.FilterUsageCountField = value;
                    this.RaisePropertyChanged("FilterUsageCount");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasChanged {
            get {
                return this.HasChangedField;
            }
            set {
                if ((this.HasChangedField.Equals(value) != true)) {
                    this.HasChangedField = value;
                    this.RaisePropertyChanged("HasChanged");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime LastFilterUsageUtc {
            get {
                return this.LastFilterUsageUtcField;
            }
            set {
                if ((this.LastFilterUsageUtcField.Equals(value) != true)) {
                    this.LastFilterUsageUtcField = value;
                    this.RaisePropertyChanged("LastFilterUsageUtc");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SystemTag {
            get {
                return this.SystemTagField;
            }
            set {
                if ((this.SystemTagField.Equals(value) != true)) {
                    this.SystemTagField = value;
                    this.RaisePropertyChanged("SystemTag");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorSeal", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorSeal : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AllowMultiBreakField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int BreakRunTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.JalrotorSealKey> KeysField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string NameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ReleaseRequiredAllField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int ReleaseRunTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int RequiredReleasesField;
        
        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeSeal;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.Seal;
        }
        public override string DataName() {
            return Name;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            return "ImageSealMulti";
        }
        public override bool IsModuleObject() {
            return false;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AllowMultiBreak {
            get {
                return this.AllowMultiBreakField;
            }
            set {
                if ((this.AllowMultiBreakField.Equals(value) != true)) {
                    this.AllowMultiBreakField = value;
                    this.RaisePropertyChanged("AllowMultiBreak");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int BreakRunTime {
            get {
                return this.BreakRunTimeField;
            }
            set {
                if ((this.BreakRunTimeField.Equals(value) != true)) {
                    this.BreakRunTimeField = value;
                    this.RaisePropertyChanged("BreakRunTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.JalrotorSealKey> Keys {
            get {
                return this.KeysField;
            }
            set {
                if ((object.ReferenceEquals(this.KeysField, value) != true)) {
                    this.KeysField = value;
                    this.RaisePropertyChanged("Keys");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ReleaseRequiredAll {
            get {
                return this.ReleaseRequiredAllField;
            }
            set {
                if ((this.ReleaseRequiredAllField.Equals(value) != true)) {
                    this.ReleaseRequiredAllField = value;
                    this.RaisePropertyChanged("ReleaseRequiredAll");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ReleaseRunTime {
            get {
                return this.ReleaseRunTimeField;
            }
            set {
                if ((this.ReleaseRunTimeField.Equals(value) != true)) {
                    this.ReleaseRunTimeField = value;
                    this.RaisePropertyChanged("ReleaseRunTime");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RequiredReleases {
            get {
                return this.RequiredReleasesField;
            }
            set {
                if ((this.RequiredReleasesField.Equals(value) != true)) {
                    this.RequiredReleasesField = value;
                    this.RaisePropertyChanged("RequiredReleases");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorRole", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorRole : JalrotorData {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActiveDirectoryDomainField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ActiveDirectoryObjektIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuaveVia.PsrService.JalrotorActiveDirectoryProfile ActiveDirectoryProfileField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ActiveDirectoryProfileIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ActiveDirectorySyncField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleDescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string RoleNameField;

        public override string ToString()
        {
            return RoleName + (!string.IsNullOrWhiteSpace(RoleDescription) ? "(" + RoleDescription + ")" : "");
        }

        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeRole;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.Role;
        }
        public override string DataName() {
            return RoleName;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            if (ActiveDirectoryProfileId.HasValue || ActiveDirectoryObjektId.HasValue)
                return "ImageActiveDirectoryRole";
            return "ImageRoleMulti";
        }
        public override bool IsModuleObject() {
            return true;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActiveDirectoryDomain {
            get {
                return this.ActiveDirectoryDomainField;
            }
            set {
                if ((object.ReferenceEquals(this.ActiveDirectoryDomainField, value) != true)) {
                    this.ActiveDirectoryDomainField = value;
                    this.RaisePropertyChanged("ActiveDirectoryDomain");
                }
            }
        }
        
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.JalrotorActiveDirectoryProfile ActiveDirectoryProfile {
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
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleDescription {
            get {
                return this.RoleDescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleDescriptionField, value) != true)) {
                    this.RoleDescriptionField = value;
                    this.RaisePropertyChanged("RoleDescription");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string RoleName {
            get {
                return this.RoleNameField;
            }
            set {
                if ((object.ReferenceEquals(this.RoleNameField, value) != true)) {
                    this.RoleNameField = value;
                    this.RaisePropertyChanged("RoleName");
                }
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Serializable()]
    [System.Runtime.Serialization.DataContractAttribute(Name="JalrotorOrganisationUnitGroup", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure", IsReference=true)]
    public class JalrotorOrganisationUnitGroup : JalrotorOrganisationUnit {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ActiveDirectoryDomainField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string DescriptionField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string GroupNameField;

        public override AlleRo.JalrotorEntityObjectType DataType() {
            return AlleRo.JalrotorEntityObjectType.EntityObjectTypeGroup;
        }
        public override string DataTypeName() {
            return AlleLio.Language.HandlerResource.Group;
        }
        public override string DataName() {
            return GroupName;
        }
        public override string ExtendedDataName() {
            return DataName();
        }
        public override string GetImageName() {
            if (ActiveDirectoryProfileId.HasValue || ActiveDirectoryObjektId.HasValue)
                return "ImageActiveDirectoryGroup";
            return "ImageOrganisationUnitGroupMulti";
        }
        public override bool IsModuleObject() {
            return true;
        }
        public override string ToString() {
            return GroupName;
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ActiveDirectoryDomain {
            get {
                return this.ActiveDirectoryDomainField;
            }
            set {
                if ((object.ReferenceEquals(this.ActiveDirectoryDomainField, value) != true)) {
                    this.ActiveDirectoryDomainField = value;
                    this.RaisePropertyChanged("ActiveDirectoryDomain");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {
            get {
                return this.DescriptionField;
            }
            set {
                if ((object.ReferenceEquals(this.DescriptionField, value) != true)) {
                    this.DescriptionField = value;
                    this.RaisePropertyChanged("Description");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string GroupName {
            get {
                return this.GroupNameField;
            }
            set {
                if ((object.ReferenceEquals(this.GroupNameField, value) != true)) {
                    this.GroupNameField = value;
                    this.RaisePropertyChanged("GroupName");
                }
            }
        }
    }
}
