using System;

#pragma warning disable 1591

namespace PsrSsoLib.Annotations
{
    /// <summary>
    /// UpdatedContent also sets the ModifyExistingContent bit, giving 6.
    /// </summary>
    [Flags]
    public enum CollectionAccessType
    {
        /// <summary>No access</summary>
        None = 0,
        /// <summary>Specified value (base type or its derivatives) is only read in method body</summary>
        Read = 1,
        /// <summary>Specified value (base type or its derivatives) is only modified in method body</summary>
        ModifyExistingContent = 1 << 1,
        /// <summary>Specified value (base type or its derivatives) is only modified in method body (add or remove operations)</summary>
        UpdatedContent = 1 << 2 | ModifyExistingContent
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>Default behavior. Assign or access to target</summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>Usage of some value</summary>
        Access = 1,

        /// <summary>Assign to value</summary>        
        Assign = 1 << 1,

        /// <summary>Instantiated with fixed constructor signature</summary>        
        InstantiatedWithFixedConstructorSignature = 1 << 2,

        /// <summary>Instantiated with any constructor</summary>
        InstantiatedNoFixedConstructorSignature = 1 << 3,
    }

    /// <summary>
    /// WithMembers is 3, both Itself and Members set.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        Default = Itself,

        Itself = 1,

        Members = 1 << 1,

        WithMembers = Itself | Members
    }

    /// <summary>
    /// Explicit values keep each condition stable if members are reordered.
    /// </summary>
    public enum AssertionConditionType
    {
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }
}
