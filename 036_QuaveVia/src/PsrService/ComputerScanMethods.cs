using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace QuaveVia.PsrService {
    
    
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ComputerScanMethods", Namespace="http://schemas.datacontract.org/2004/07/PsrBusinessLayer")]
    [Flags]
    public enum ComputerScanMethods : int {
        
        [EnumMemberAttribute()]
        ScanAdComputers = 1,
        
        [EnumMemberAttribute()]
        ScanPingNetwork = 2,
    }
}
