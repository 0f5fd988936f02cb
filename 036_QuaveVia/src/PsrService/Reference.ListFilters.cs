namespace QuaveVia.PsrService {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectForm", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectForm : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorContainer FormField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorContainer Form {
            get {
                return this.FormField;
            }
            set {
                if ((object.ReferenceEquals(this.FormField, value) != true)) {
                    this.FormField = value;
                    this.RaisePropertyChanged("Form");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectOrganisationUnit", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectOrganisationUnit : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IncludeSubOrganisationUnitField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> SelectedOrganisationUnitIdField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IncludeSubOrganisationUnit {
            get {
                return this.IncludeSubOrganisationUnitField;
            }
            set {
                if ((this.IncludeSubOrganisationUnitField.Equals(value) != true)) {
                    this.IncludeSubOrganisationUnitField = value;
                    this.RaisePropertyChanged("IncludeSubOrganisationUnit");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> SelectedOrganisationUnitId {
            get {
                return this.SelectedOrganisationUnitIdField;
            }
            set {
                if ((this.SelectedOrganisationUnitIdField.Equals(value) != true)) {
                    this.SelectedOrganisationUnitIdField = value;
                    this.RaisePropertyChanged("SelectedOrganisationUnitId");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectOrganisationUnitType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectOrganisationUnitType : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private FilterOrganisationUnitType OrganisationUnitTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public FilterOrganisationUnitType OrganisationUnitType {
            get {
                return this.OrganisationUnitTypeField;
            }
            set {
                if ((this.OrganisationUnitTypeField.Equals(value) != true)) {
                    this.OrganisationUnitTypeField = value;
                    this.RaisePropertyChanged("OrganisationUnitType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectTag : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorTag TagField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorTag Tag {
            get {
                return this.TagField;
            }
            set {
                if ((object.ReferenceEquals(this.TagField, value) != true)) {
                    this.TagField = value;
                    this.RaisePropertyChanged("Tag");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectTrigger", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectTrigger : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private NotifyTriggerReasons TriggerField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public NotifyTriggerReasons Trigger {
            get {
                return this.TriggerField;
            }
            set {
                if ((this.TriggerField.Equals(value) != true)) {
                    this.TriggerField = value;
                    this.RaisePropertyChanged("Trigger");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectTriggerRead", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectTriggerRead : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ListFilterObjectTriggerReadType ReadTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListFilterObjectTriggerReadType ReadType {
            get {
                return this.ReadTypeField;
            }
            set {
                if ((this.ReadTypeField.Equals(value) != true)) {
                    this.ReadTypeField = value;
                    this.RaisePropertyChanged("ReadType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectTriggerType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectTriggerType : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorNotifyTriggerType TriggerTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorNotifyTriggerType TriggerType {
            get {
                return this.TriggerTypeField;
            }
            set {
                if ((this.TriggerTypeField.Equals(value) != true)) {
                    this.TriggerTypeField = value;
                    this.RaisePropertyChanged("TriggerType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectApplicationType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectApplicationType : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorApplicationType ApplicationTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorApplicationType ApplicationType {
            get {
                return this.ApplicationTypeField;
            }
            set {
                if ((this.ApplicationTypeField.Equals(value) != true)) {
                    this.ApplicationTypeField = value;
                    this.RaisePropertyChanged("ApplicationType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDataBinding", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDataBinding : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ListFilterObjectBindingType BindingsTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> ObjectIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<AlleRo.JalrotorEntityObjectType> ObjektTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListFilterObjectBindingType BindingsType {
            get {
                return this.BindingsTypeField;
            }
            set {
                if ((this.BindingsTypeField.Equals(value) != true)) {
                    this.BindingsTypeField = value;
                    this.RaisePropertyChanged("BindingsType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> ObjectId {
            get {
                return this.ObjectIdField;
            }
            set {
                if ((this.ObjectIdField.Equals(value) != true)) {
                    this.ObjectIdField = value;
                    this.RaisePropertyChanged("ObjectId");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<AlleRo.JalrotorEntityObjectType> ObjektType {
            get {
                return this.ObjektTypeField;
            }
            set {
                if ((this.ObjektTypeField.Equals(value) != true)) {
                    this.ObjektTypeField = value;
                    this.RaisePropertyChanged("ObjektType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectSeal", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectSeal : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ListFilterObjectSealType FilterTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> LegitimateIdField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListFilterObjectSealType FilterType {
            get {
                return this.FilterTypeField;
            }
            set {
                if ((this.FilterTypeField.Equals(value) != true)) {
                    this.FilterTypeField = value;
                    this.RaisePropertyChanged("FilterType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> LegitimateId {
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
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectFavourite", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectFavourite : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool FavouriteField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Favourite {
            get {
                return this.FavouriteField;
            }
            set {
                if ((this.FavouriteField.Equals(value) != true)) {
                    this.FavouriteField = value;
                    this.RaisePropertyChanged("Favourite");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDeactivated", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDeactivated : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsDeactivatedField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsDeactivated {
            get {
                return this.IsDeactivatedField;
            }
            set {
                if ((this.IsDeactivatedField.Equals(value) != true)) {
                    this.IsDeactivatedField = value;
                    this.RaisePropertyChanged("IsDeactivated");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectHasTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectHasTag : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasTagField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasTag {
            get {
                return this.HasTagField;
            }
            set {
                if ((this.HasTagField.Equals(value) != true)) {
                    this.HasTagField = value;
                    this.RaisePropertyChanged("HasTag");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectHasLock", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectHasLock : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool HasLockField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HasLock {
            get {
                return this.HasLockField;
            }
            set {
                if ((this.HasLockField.Equals(value) != true)) {
                    this.HasLockField = value;
                    this.RaisePropertyChanged("HasLock");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceTask", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceTask : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> TaskIdField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> TaskId {
            get {
                return this.TaskIdField;
            }
            set {
                if ((this.TaskIdField.Equals(value) != true)) {
                    this.TaskIdField = value;
                    this.RaisePropertyChanged("TaskId");
                }
            }
        }
    }

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectCredentialCheckResult", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectCredentialCheckResult : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private CredentialCheckResult ResultField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CredentialCheckResult Result {
            get {
                return this.ResultField;
            }
            set {
                if ((this.ResultField.Equals(value) != true)) {
                    this.ResultField = value;
                    this.RaisePropertyChanged("Result");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectIds", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectIds : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<System.Guid> IdsField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<System.Guid> Ids {
            get {
                return this.IdsField;
            }
            set {
                if ((object.ReferenceEquals(this.IdsField, value) != true)) {
                    this.IdsField = value;
                    this.RaisePropertyChanged("Ids");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceTypes", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceTypes : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private AlleRo.JalrotorDiscoveredAccountSourceType DiscoveredTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public AlleRo.JalrotorDiscoveredAccountSourceType DiscoveredType {
            get {
                return this.DiscoveredTypeField;
            }
            set {
                if ((this.DiscoveredTypeField.Equals(value) != true)) {
                    this.DiscoveredTypeField = value;
                    this.RaisePropertyChanged("DiscoveredType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceResetImportance", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceResetImportance : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ResetImportance ResetImportanceField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ResetImportance ResetImportance {
            get {
                return this.ResetImportanceField;
            }
            set {
                if ((this.ResetImportanceField.Equals(value) != true)) {
                    this.ResetImportanceField = value;
                    this.RaisePropertyChanged("ResetImportance");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceTransferedToContainer", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceTransferedToContainer : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool TransferedToContainerField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TransferedToContainer {
            get {
                return this.TransferedToContainerField;
            }
            set {
                if ((this.TransferedToContainerField.Equals(value) != true)) {
                    this.TransferedToContainerField = value;
                    this.RaisePropertyChanged("TransferedToContainer");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool TransferedToPasswordResetField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TransferedToPasswordReset {
            get {
                return this.TransferedToPasswordResetField;
            }
            set {
                if ((this.TransferedToPasswordResetField.Equals(value) != true)) {
                    this.TransferedToPasswordResetField = value;
                    this.RaisePropertyChanged("TransferedToPasswordReset");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterObjectDiscoveredAccountSourceResetable", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectDiscoveredAccountSourceResetable : QuaveVia.PsrService.ListFilterObject {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ResetableField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Resetable {
            get {
                return this.ResetableField;
            }
            set {
                if ((this.ResetableField.Equals(value) != true)) {
                    this.ResetableField = value;
                    this.RaisePropertyChanged("Resetable");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ContainerListFilter", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DocumentListFilter))]
    public class ContainerListFilter : QuaveVia.PsrService.ListFilter {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuaveVia.PsrService.JalrotorContainerType ContainerTypeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OrderFieldAscField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string OrderFieldNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuaveVia.PsrService.JalrotorContainerItemType OrderFieldTypeField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.JalrotorContainerType ContainerType {
            get {
                return this.ContainerTypeField;
            }
            set {
                if ((this.ContainerTypeField.Equals(value) != true)) {
                    this.ContainerTypeField = value;
                    this.RaisePropertyChanged("ContainerType");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OrderFieldAsc {
            get {
                return this.OrderFieldAscField;
            }
            set {
                if ((this.OrderFieldAscField.Equals(value) != true)) {
                    this.OrderFieldAscField = value;
                    this.RaisePropertyChanged("OrderFieldAsc");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OrderFieldName {
            get {
                return this.OrderFieldNameField;
            }
            set {
                if ((object.ReferenceEquals(this.OrderFieldNameField, value) != true)) {
                    this.OrderFieldNameField = value;
                    this.RaisePropertyChanged("OrderFieldName");
                }
            }
        }
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.JalrotorContainerItemType OrderFieldType {
            get {
                return this.OrderFieldTypeField;
            }
            set {
                if ((this.OrderFieldTypeField.Equals(value) != true)) {
                    this.OrderFieldTypeField = value;
                    this.RaisePropertyChanged("OrderFieldType");
                }
            }
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="DocumentListFilter", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class DocumentListFilter : ContainerListFilter {
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private DocumentListFilter.DocumentTypes ShowOnlyLinkedDocumentsField;
        
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DocumentListFilter.DocumentTypes ShowOnlyLinkedDocuments {
            get {
                return this.ShowOnlyLinkedDocumentsField;
            }
            set {
                if ((this.ShowOnlyLinkedDocumentsField.Equals(value) != true)) {
                    this.ShowOnlyLinkedDocumentsField = value;
                    this.RaisePropertyChanged("ShowOnlyLinkedDocuments");
                }
            }
        }

        /// <remarks/>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="DocumentListFilter.DocumentTypes", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
        public enum DocumentTypes : int {
            
            /// <remarks/>
            [System.Runtime.Serialization.EnumMemberAttribute()]
            All = 0,
            
            /// <remarks/>
            [System.Runtime.Serialization.EnumMemberAttribute()]
            OnlyLinkedDocuments = 1,
            
            /// <remarks/>
            [System.Runtime.Serialization.EnumMemberAttribute()]
            OnlyStoredDocuments = 2,
        }
    }
    

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="SealOverviewData", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.AdditionalObjects")]
    public class SealOverviewData : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CurrentUserHasSealKeyField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorData DataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool IsItemSealField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private JalrotorSeal SealField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<SealOverviewMember> SealOverviewMembersField;

        /// <remarks/>
        [System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CurrentUserHasSealKey {
            get {
                return this.CurrentUserHasSealKeyField;
            }
            set {
                if ((this.CurrentUserHasSealKeyField.Equals(value) != true)) {
                    this.CurrentUserHasSealKeyField = value;
                    this.RaisePropertyChanged("CurrentUserHasSealKey");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorData Data {
            get {
                return this.DataField;
            }
            set {
                if ((object.ReferenceEquals(this.DataField, value) != true)) {
                    this.DataField = value;
                    this.RaisePropertyChanged("Data");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsItemSeal {
            get {
                return this.IsItemSealField;
            }
            set {
                if ((this.IsItemSealField.Equals(value) != true)) {
                    this.IsItemSealField = value;
                    this.RaisePropertyChanged("IsItemSeal");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorSeal Seal {
            get {
                return this.SealField;
            }
            set {
                if ((object.ReferenceEquals(this.SealField, value) != true)) {
                    this.SealField = value;
                    this.RaisePropertyChanged("Seal");
                }
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<SealOverviewMember> SealOverviewMembers {
            get {
                return this.SealOverviewMembersField;
            }
            set {
                if ((object.ReferenceEquals(this.SealOverviewMembersField, value) != true)) {
                    this.SealOverviewMembersField = value;
                    this.RaisePropertyChanged("SealOverviewMembers");
                }
            }
        }

        /// <remarks/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <remarks/>
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
#pragma warning restore 1591
