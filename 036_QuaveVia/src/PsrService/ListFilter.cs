namespace QuaveVia.PsrService {
    
    
    /// <summary>
    /// Paging, order, time range and filter groups of a list request
    /// </summary>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ListFilter", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.FilterObjects")]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(ContainerListFilter))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(DocumentListFilter))]
    public class ListFilter : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int First { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PageSize { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Page { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PageOrder { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool PageOrderAsc { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.Guid> DataId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> TimeStampFrom { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> TimeStampTo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValidTimeStampFrom { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> ValidTimeStampTo { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ListFilterGroup> FilterGroups { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool SaveFilter { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public DataStates DataStates { get; set; }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
