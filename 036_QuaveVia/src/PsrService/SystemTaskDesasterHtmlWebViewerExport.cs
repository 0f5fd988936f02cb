namespace QuaveVia.PsrService {
    
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskDesasterHtmlWebViewerExport", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer", IsReference=true)]
    public class SystemTaskDesasterHtmlWebViewerExport : JalrotorSystemTask {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TaskSettings Settings { get; set; }
        
        [System.SerializableAttribute()]
        [System.Runtime.Serialization.DataContractAttribute(Name="SystemTaskDesasterHtmlWebViewerExport.TaskSettings", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
        public class TaskSettings : object {
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public string WebViewerPath { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public bool IsDesaster { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public byte[] EncryptionPublicKey { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public int DisplayedDataCount { get; set; }
            
            [System.Runtime.Serialization.DataMemberAttribute()]
            public System.Guid CreationOrganisationUnitId { get; set; }
        }
    }
}
