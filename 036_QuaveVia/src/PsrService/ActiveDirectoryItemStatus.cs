using System.Runtime.Serialization;

namespace QuaveVia.PsrService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ActiveDirectoryItemStatus", Namespace="http://schemas.datacontract.org/2004/07/JalrotorActiveDirectoryLib")]
    public enum ActiveDirectoryItemStatus : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Invalid = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Add = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Update = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Remove = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Activate = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deactivate = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Reimport = 6,
    }
}
