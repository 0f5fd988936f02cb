namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskBase", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(JalrotorSystemTask))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskDiscoverService))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskOfflineViewExport))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskReport))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskActiveDirectorySync))]
    [System.Runtime.Serialization.KnownTypeAttribute(typeof(SystemTaskDesasterHtmlWebViewerExport))]
    public class SystemTaskBase : JalrotorData {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public JalrotorSystemTaskType SystemTaskType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DraviTro.MtoIntervalType IntervalType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string IntervalData { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime NextRun { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int RunCount { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxRunCount { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<string> AllowedExecuteServerComputerNames { get; set; }
        
        /// <summary>
        /// The settings object of the task type, if it has one
        /// </summary>
        public virtual System.ComponentModel.INotifyPropertyChanged ISettings {
            get { return null; }
        }
    }
}
