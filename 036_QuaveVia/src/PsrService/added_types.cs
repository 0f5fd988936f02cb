namespace QuaveVia.PsrService {
    using System.Runtime.Serialization;

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset> TransferedToPasswordResetFiltersField;

        public override void SetActive(bool? activeState) {
            this.TransferedToPasswordResetFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDiscoveredAccountSourceTransferedToPasswordReset> TransferedToPasswordResetFilters {
            get {
                return this.TransferedToPasswordResetFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.TransferedToPasswordResetFiltersField, value) != true)) {
                    this.TransferedToPasswordResetFiltersField = value;
                    this.RaisePropertyChanged("TransferedToPasswordResetFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceResetable", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceResetable : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceResetable> ResetableFiltersField;

        public override void SetActive(bool? activeState) {
            this.ResetableFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDiscoveredAccountSourceResetable> ResetableFilters {
            get {
                return this.ResetableFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.ResetableFiltersField, value) != true)) {
                    this.ResetableFiltersField = value;
                    this.RaisePropertyChanged("ResetableFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupDiscoveredAccountSourceTask", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupDiscoveredAccountSourceTask : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectDiscoveredAccountSourceTask> TaskFilterField;

        public override void SetActive(bool? activeState) {
            this.TaskFilter?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectDiscoveredAccountSourceTask> TaskFilter {
            get {
                return this.TaskFilterField;
            }
            set {
                if ((object.ReferenceEquals(this.TaskFilterField, value) != true)) {
                    this.TaskFilterField = value;
                    this.RaisePropertyChanged("TaskFilter");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupCredentialCheckResult", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupCredentialCheckResult : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectCredentialCheckResult> CredentialCheckResultsField;

        public override void SetActive(bool? activeState) {
            this.CredentialCheckResults?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectCredentialCheckResult> CredentialCheckResults {
            get {
                return this.CredentialCheckResultsField;
            }
            set {
                if ((object.ReferenceEquals(this.CredentialCheckResultsField, value) != true)) {
                    this.CredentialCheckResultsField = value;
                    this.RaisePropertyChanged("CredentialCheckResults");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupIds", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupIds : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectIds> IdFiltersField;

        public override void SetActive(bool? activeState) {
            this.IdFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectIds> IdFilters {
            get {
                return this.IdFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.IdFiltersField, value) != true)) {
                    this.IdFiltersField = value;
                    this.RaisePropertyChanged("IdFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterGroupValidState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterGroupValidState : ListFilterGroup {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.List<ListFilterObjectValidState> ValidStateFiltersField;

        public override void SetActive(bool? activeState) {
            this.ValidStateFilters?.ForEach(obj => obj.FilterActive = activeState);
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<QuaveVia.PsrService.ListFilterObjectValidState> ValidStateFilters {
            get {
                return this.ValidStateFiltersField;
            }
            set {
                if ((object.ReferenceEquals(this.ValidStateFiltersField, value) != true)) {
                    this.ValidStateFiltersField = value;
                    this.RaisePropertyChanged("ValidStateFilters");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterObjectLogbookEvent", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectLogbookEvent : ListFilterObject {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IntLogbookEventField;

        public JalrotorLogbookEvent LogbookEvent {
            get {
                return (System.Enum.IsDefined(typeof(JalrotorLogbookEvent), this.IntLogbookEvent) ? ((JalrotorLogbookEvent)(this.IntLogbookEvent)) : JalrotorLogbookEvent.MtoLogbookEventUnknown);
            }
            set {
                this.IntLogbookEvent = ((int)(value));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IntLogbookEvent {
            get {
                return this.IntLogbookEventField;
            }
            set {
                if ((this.IntLogbookEventField.Equals(value) != true)) {
                    this.IntLogbookEventField = value;
                    this.RaisePropertyChanged("IntLogbookEvent");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterObjectRight", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectRight : ListFilterObject {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool CheckRightKeyField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid LegitimateIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<bool> OwnerRightField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Rights RightField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool SearchMembersField;

        public JalrotorData Legitimate { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CheckRightKey {
            get {
                return this.CheckRightKeyField;
            }
            set {
                if ((this.CheckRightKeyField.Equals(value) != true)) {
                    this.CheckRightKeyField = value;
                    this.RaisePropertyChanged("CheckRightKey");
                }
            }
        }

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

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> OwnerRight {
            get {
                return this.OwnerRightField;
            }
            set {
                if ((this.OwnerRightField.Equals(value) != true)) {
                    this.OwnerRightField = value;
                    this.RaisePropertyChanged("OwnerRight");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public Rights Right {
            get {
                return this.RightField;
            }
            set {
                if ((this.RightField.Equals(value) != true)) {
                    this.RightField = value;
                    this.RaisePropertyChanged("Right");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SearchMembers {
            get {
                return this.SearchMembersField;
            }
            set {
                if ((this.SearchMembersField.Equals(value) != true)) {
                    this.SearchMembersField = value;
                    this.RaisePropertyChanged("SearchMembers");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterObjectLogbook", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectLogbook : ListFilterObject {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ListFilterObjectLogbookDatePeriod DatePeriodField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int IntLogbookEventField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool LastLogbookEntryField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool OnlyWithInfoField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.Guid> OrganisationUnitIdField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> TimeStampUtcFromField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> TimeStampUtcToField;

        public System.Nullable<System.DateTime> TimeStampFrom {
            get {
                return this.TimeStampUtcFrom?.ToLocalTime();
            }
            set {
                System.Nullable<System.DateTime> newTimeStamp = AlleRo.HelperExtensions.CorrectDateTimeKind(value)?.ToUniversalTime();
                if ((this.TimeStampUtcFrom.Equals(newTimeStamp) != true)) {
                    this.TimeStampUtcFrom = newTimeStamp;
                    this.RaisePropertyChanged("TimeStampFrom");
                }
            }
        }

        public System.Nullable<System.DateTime> TimeStampTo {
            get {
                return this.TimeStampUtcTo?.ToLocalTime();
            }
            set {
                System.Nullable<System.DateTime> newTimeStamp = AlleRo.HelperExtensions.CorrectDateTimeKind(value)?.ToUniversalTime();
                if ((this.TimeStampUtcTo.Equals(newTimeStamp) != true)) {
                    this.TimeStampUtcTo = newTimeStamp;
                    this.RaisePropertyChanged("TimeStampTo");
                }
            }
        }

        public JalrotorLogbookEvent LogbookEvent {
            get {
                return (System.Enum.IsDefined(typeof(JalrotorLogbookEvent), this.IntLogbookEvent) ? ((JalrotorLogbookEvent)(this.IntLogbookEvent)) : JalrotorLogbookEvent.MtoLogbookEventUnknown);
            }
            set {
                this.IntLogbookEvent = ((int)(value));
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ListFilterObjectLogbookDatePeriod DatePeriod {
            get {
                return this.DatePeriodField;
            }
            set {
                if ((this.DatePeriodField.Equals(value) != true)) {
                    this.DatePeriodField = value;
                    this.RaisePropertyChanged("DatePeriod");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public int IntLogbookEvent {
            get {
                return this.IntLogbookEventField;
            }
            set {
                if ((this.IntLogbookEventField.Equals(value) != true)) {
                    this.IntLogbookEventField = value;
                    this.RaisePropertyChanged("IntLogbookEvent");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool LastLogbookEntry {
            get {
                return this.LastLogbookEntryField;
            }
            set {
                if ((this.LastLogbookEntryField.Equals(value) != true)) {
                    this.LastLogbookEntryField = value;
                    this.RaisePropertyChanged("LastLogbookEntry");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool OnlyWithInfo {
            get {
                return this.OnlyWithInfoField;
            }
            set {
                if ((this.OnlyWithInfoField.Equals(value) != true)) {
                    this.OnlyWithInfoField = value;
                    this.RaisePropertyChanged("OnlyWithInfo");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> OrganisationUnitId {
            get {
                return this.OrganisationUnitIdField;
            }
            set {
                if ((this.OrganisationUnitIdField.Equals(value) != true)) {
                    this.OrganisationUnitIdField = value;
                    this.RaisePropertyChanged("OrganisationUnitId");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> TimeStampUtcFrom {
            get {
                return this.TimeStampUtcFromField;
            }
            set {
                if ((this.TimeStampUtcFromField.Equals(value) != true)) {
                    this.TimeStampUtcFromField = value;
                    this.RaisePropertyChanged("TimeStampUtcFrom");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> TimeStampUtcTo {
            get {
                return this.TimeStampUtcToField;
            }
            set {
                if ((this.TimeStampUtcToField.Equals(value) != true)) {
                    this.TimeStampUtcToField = value;
                    this.RaisePropertyChanged("TimeStampUtcTo");
                }
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ListFilterObjectValidState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    public class ListFilterObjectValidState : ListFilterObject {
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Nullable<System.DateTime> ExpireBeforeUtcField;

        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private ValidState StateField;

        public System.Nullable<System.DateTime> ExpireBefore {
            get {
                return this.ExpireBeforeUtc?.ToLocalTime();
            }
            set {
                System.Nullable<System.DateTime> newTimeStamp = AlleRo.HelperExtensions.CorrectDateTimeKind(value)?.ToUniversalTime();
                if ((this.ExpireBeforeUtc.Equals(newTimeStamp) != true)) {
                    this.ExpireBeforeUtc = newTimeStamp;
                    this.RaisePropertyChanged("ExpireBefore");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ExpireBeforeUtc {
            get {
                return this.ExpireBeforeUtcField;
            }
            set {
                if ((this.ExpireBeforeUtcField.Equals(value) != true)) {
                    this.ExpireBeforeUtcField = value;
                    this.RaisePropertyChanged("ExpireBeforeUtc");
                }
            }
        }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public ValidState State {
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
    }
}
