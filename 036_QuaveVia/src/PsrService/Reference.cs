namespace QuaveVia.PsrService {
    /// <summary>
    /// ListFilterGroup for List of strings(ListFilterObjectContent)
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupForStringListsOfListFilterObjectContent7IwbwvkT", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupContent))]
    public class ListFilterGroupForStringListsOfListFilterObjectContent7IwbwvkT : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectContent> SearchListField;

        public override void SetActive(bool? activeState)
        {
            this.SearchList?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectContent> SearchList {
            get {
                return this.SearchListField;
            }
            set {
                if ((object.ReferenceEquals(this.SearchListField, value) != true)) {
                    this.SearchListField = value;
                    this.RaisePropertyChanged("SearchList");
                }
            }
        }
    }

    /// <summary>
    /// ListFilterGroup for List of strings
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupContent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupContent : QuaveVia.PsrService.ListFilterGroupForStringListsOfListFilterObjectContent7IwbwvkT {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ForceShowRemoveButtonField;

        public override void SetActive(bool? activeState)
        {
            this.SearchList?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool ForceShowRemoveButton {
            get {
                return this.ForceShowRemoveButtonField;
            }
            set {
                if ((this.ForceShowRemoveButtonField.Equals(value) != true)) {
                    this.ForceShowRemoveButtonField = value;
                    this.RaisePropertyChanged("ForceShowRemoveButton");
                }
            }
        }

    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDataObject", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDataObject : QuaveVia.PsrService.ListFilterGroup {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDataObject> DataObjectFiltersField;
        public override void SetActive(bool? activeState)
        {
            this.DataObjectFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDataObject> DataObjectFilters {
            get {
                return this.DataObjectFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.DataObjectFiltersField, value) != true)) {
                    this.DataObjectFiltersField = value;
                    this.RaisePropertyChanged("DataObjectFilters");
                }
            }
        }
    }

    /// <summary>
    /// ListFilterGroup for List of strings(ListFilterObjectDocumentExtension)
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupForStringListsOfListFilterObjectDocumentExtension7IwbwvkT", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDocumentExtension))]
    public class ListFilterGroupForStringListsOfListFilterObjectDocumentExtension7IwbwvkT : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDocumentExtension> SearchListField;


        public override void SetActive(bool? activeState)
        {
            this.SearchList?.ForEach(obj => obj.FilterActive = activeState);
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDocumentExtension> SearchList {
            get {
                return this.SearchListField;
            }
            set {
                if ((object.ReferenceEquals(this.SearchListField, value) != true)) {
                    this.SearchListField = value;
                    this.RaisePropertyChanged("SearchList");
                }
            }
        }
    }

    /// <summary>
    /// ListFilterGroup for List of strings
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDocumentExtension", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDocumentExtension : QuaveVia.PsrService.ListFilterGroupForStringListsOfListFilterObjectDocumentExtension7IwbwvkT {
        public override void SetActive(bool? activeState)
        {
            this.SearchList?.ForEach(obj => obj.FilterActive = activeState);
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupForm", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupForm : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectForm> FormFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.FormFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectForm> FormFilters {
            get {
                return this.FormFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.FormFiltersField, value) != true)) {
                    this.FormFiltersField = value;
                    this.RaisePropertyChanged("FormFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupLogbookEvent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupLogbookEvent : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectLogbookEvent> EventFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.EventFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectLogbookEvent> EventFilters {
            get {
                return this.EventFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.EventFiltersField, value) != true)) {
                    this.EventFiltersField = value;
                    this.RaisePropertyChanged("EventFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupOrganisationUnit", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupOrganisationUnit : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CheckRightsField;
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private QuaveVia.PsrService.ListFilterObjectOrganisationUnit OrganisationUnitFilterField;

        public override void SetActive(bool? activeState)
        {
            if (this.OrganisationUnitFilter != null)
            {
                this.OrganisationUnitFilter.FilterActive = activeState;
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CheckRights {
            get {
                return this.CheckRightsField;
            }
            set {
                if ((this.CheckRightsField.Equals(value) != true)) {
                    this.CheckRightsField = value;
                    this.RaisePropertyChanged("CheckRights");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public QuaveVia.PsrService.ListFilterObjectOrganisationUnit OrganisationUnitFilter {
            get {
                return this.OrganisationUnitFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.OrganisationUnitFilterField, value) != true)) {
                    this.OrganisationUnitFilterField = value;
                    this.RaisePropertyChanged("OrganisationUnitFilter");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupOrganisationUnitType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupOrganisationUnitType : QuaveVia.PsrService.ListFilterGroup {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectOrganisationUnitType> TypeFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.TypeFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectOrganisationUnitType> TypeFilters {
            get {
                return this.TypeFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.TypeFiltersField, value) != true)) {
                    this.TypeFiltersField = value;
                    this.RaisePropertyChanged("TypeFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupRight", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupRightTemplate))]
    public class ListFilterGroupRight : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectRight> RightFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.RightFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectRight> RightFilters {
            get {
                return this.RightFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.RightFiltersField, value) != true)) {
                    this.RightFiltersField = value;
                    this.RaisePropertyChanged("RightFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupRightTemplate", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupRightTemplate : QuaveVia.PsrService.ListFilterGroupRight {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> IsActiveField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> SelectedOrganisationUnitIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> SelectedTemplateGroupIdField;

        public override void SetActive(bool? activeState)
        {
            this.RightFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> IsActive {
            get {
                return this.IsActiveField;
            }
            set {
                if ((this.IsActiveField.Equals(value) != true)) {
                    this.IsActiveField = value;
                    this.RaisePropertyChanged("IsActive");
                }
            }
        }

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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> SelectedTemplateGroupId {
            get {
                return this.SelectedTemplateGroupIdField;
            }
            set {
                if ((this.SelectedTemplateGroupIdField.Equals(value) != true)) {
                    this.SelectedTemplateGroupIdField = value;
                    this.RaisePropertyChanged("SelectedTemplateGroupId");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupTag", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupTag : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTag> TagListField;


        public override void SetActive(bool? activeState)
        {
            this.TagList?.ForEach(obj => obj.FilterActive = activeState);
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTag> TagList {
            get {
                return this.TagListField;
            }
            set {
                if ((object.ReferenceEquals(this.TagListField, value) != true)) {
                    this.TagListField = value;
                    this.RaisePropertyChanged("TagList");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupLogbook", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupLogbook : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectLogbook> LogbookListField;
        public override void SetActive(bool? activeState)
        {
            this.LogbookList?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectLogbook> LogbookList {
            get {
                return this.LogbookListField;
            }
            set {
                if ((object.ReferenceEquals(this.LogbookListField, value) != true)) {
                    this.LogbookListField = value;
                    this.RaisePropertyChanged("LogbookList");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupTrigger", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupTrigger : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTrigger> TriggerFiltersField;
        public override void SetActive(bool? activeState)
        {
            this.TriggerFilters?.ForEach(obj => obj.FilterActive = activeState);
        }
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTrigger> TriggerFilters {
            get {
                return this.TriggerFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.TriggerFiltersField, value) != true)) {
                    this.TriggerFiltersField = value;
                    this.RaisePropertyChanged("TriggerFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupTriggerRead", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupTriggerRead : QuaveVia.PsrService.ListFilterGroup {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTriggerRead> TriggerReadField;

        public override void SetActive(bool? activeState)
        {
            this.TriggerRead?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTriggerRead> TriggerRead {
            get {
                return this.TriggerReadField;
            }
            set {
                if ((object.ReferenceEquals(this.TriggerReadField, value) != true)) {
                    this.TriggerReadField = value;
                    this.RaisePropertyChanged("TriggerRead");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupTriggerType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupTriggerType : QuaveVia.PsrService.ListFilterGroup {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTriggerType> TriggerTypeFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.TriggerTypeFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectTriggerType> TriggerTypeFilters {
            get {
                return this.TriggerTypeFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.TriggerTypeFiltersField, value) != true)) {
                    this.TriggerTypeFiltersField = value;
                    this.RaisePropertyChanged("TriggerTypeFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupApplicationType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupApplicationType : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectApplicationType> ApplicationTypeFiltersField;
        public override void SetActive(bool? activeState)
        {
            this.ApplicationTypeFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectApplicationType> ApplicationTypeFilters {
            get {
                return this.ApplicationTypeFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.ApplicationTypeFiltersField, value) != true)) {
                    this.ApplicationTypeFiltersField = value;
                    this.RaisePropertyChanged("ApplicationTypeFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupDataBinding", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDataBinding : QuaveVia.PsrService.ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDataBinding> BindingFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.BindingFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDataBinding> BindingFilters {
            get {
                return this.BindingFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.BindingFiltersField, value) != true)) {
                    this.BindingFiltersField = value;
                    this.RaisePropertyChanged("BindingFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroupSeal", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupSeal : QuaveVia.PsrService.ListFilterGroup {

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectSeal> SealFiltersField;

        public override void SetActive(bool? activeState)
        {
            this.SealFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectSeal> SealFilters {
            get {
                return this.SealFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.SealFiltersField, value) != true)) {
                    this.SealFiltersField = value;
                    this.RaisePropertyChanged("SealFilters");
                }
            }
        }
    }
}
