namespace QuaveVia.PsrService {
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// ListFilterGroup
    /// </summary>
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilterGroup", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObject" +
        "s")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupForStringListsOfListFilterObjectContent7IwbwvkT))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupContent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDataObject))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupForStringListsOfListFilterObjectDocumentExtension7IwbwvkT))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDocumentExtension))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupForm))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupLogbookEvent))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupOrganisationUnit))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupOrganisationUnitType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupRight))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupRightTemplate))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupTag))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupLogbook))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupTrigger))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupTriggerRead))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupTriggerType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupApplicationType))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDataBinding))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupSeal))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupFavourite))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDeactivated))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupHasTag))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupHasLock))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceTypes))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceResetImportance))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceTransferedToContainer))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceTransferedToPasswordReset))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceResetable))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupDiscoveredAccountSourceTask))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupCredentialCheckResult))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupIds))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(QuaveVia.PsrService.ListFilterGroupValidState))]
    public class ListFilterGroup : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        public virtual void SetActive(bool? activeState)
        {
        }

        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool AndLinkedGroupField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private bool ExpandedField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool AndLinkedGroup {
            get {
                return this.AndLinkedGroupField;
            }
            set {
                if ((this.AndLinkedGroupField.Equals(value) != true)) {
                    this.AndLinkedGroupField = value;
                    this.RaisePropertyChanged("AndLinkedGroup");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Expanded {
            get {
                return this.ExpandedField;
            }
            set {
                if ((this.ExpandedField.Equals(value) != true)) {
                    this.ExpandedField = value;
                    this.RaisePropertyChanged("Expanded");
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
