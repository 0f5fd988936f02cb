using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace QuaveVia.PsrService
{
    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="SyncOperation", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum SyncOperation  {
        
        [EnumMemberAttribute()]
        None = 0,
        
        [EnumMemberAttribute()]
        Add = 1,
        
        [EnumMemberAttribute()]
        Update = 2,
        
        [EnumMemberAttribute()]
        UpdateIfTimestampNewer = 3,
        
        [EnumMemberAttribute()]
        AddOrUpdate = 4,
        
        [EnumMemberAttribute()]
        AddOrUpdateIfTimestampNewer = 5,
        
        [EnumMemberAttribute()]
        Set = 6,
        
        [EnumMemberAttribute()]
        Delete = 7,
        
        [EnumMemberAttribute()]
        AddAsHistory = 8,
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ValidState", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum ValidState  {
        
        /// <summary>
        /// the time span of the information has no end 
        /// </summary>
        [EnumMemberAttribute()]
        NeverExpires = 0,
        
        /// <summary>
        /// the end of the time span is reached soon
        /// </summary>
        [EnumMemberAttribute()]
        ExpiresSoon = 1,
        
        /// <summary>
        /// the end of the time span is passed
        /// </summary>
        [EnumMemberAttribute()]
        IsExpired = 2,
        
        /// <summary>
        /// the end of the time span is within a specific range
        /// </summary>
        [EnumMemberAttribute()]
        ExpiringBefore = 3,
    }

    [GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [DataContractAttribute(Name="ValueType", Namespace="http://schemas.datacontract.org/2004/07/PsrDataLayer.Structure")]
    public enum ValueType  {
        
        [EnumMemberAttribute()]
        TypeBool = 0,
        
        [EnumMemberAttribute()]
        TypeSByte = 1,
        
        [EnumMemberAttribute()]
        TypeShort = 2,
        
        [EnumMemberAttribute()]
        TypeInt = 3,
        
        [EnumMemberAttribute()]
        TypeLong = 4,
        
        [EnumMemberAttribute()]
        TypeByte = 5,
        
        [EnumMemberAttribute()]
        TypeUShort = 6,
        
        [EnumMemberAttribute()]
        TypeUInt = 7,
        
        [EnumMemberAttribute()]
        TypeULong = 8,
        
        [EnumMemberAttribute()]
        TypeFloat = 9,
        
        [EnumMemberAttribute()]
        TypeDouble = 10,
        
        [EnumMemberAttribute()]
        TypeChar = 11,
        
        [EnumMemberAttribute()]
        TypeString = 12,
        
        [EnumMemberAttribute()]
        TypeDateTime = 13,
    }
}
