using System;

// ReSharper disable once CheckNamespace
namespace PsrClientLayer.Annotations
{
    /// <summary>
    ///   Specify what is considered to be used implicitly when marked
    ///   with <see cref="ImplicitUseKindFlags"/>
    /// </summary>
     [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default is defined as Itself, so both have the value 1.
        /// </summary>
        Default = Itself,
        Itself = 1,
        
        /// <summary>
        /// Members of entity marked with attribute
        /// </summary>
        Members = 2,
        
        /// <summary>
        /// Entity marked with attribute and all its members
        /// </summary>
        WithMembers = Itself | Members
    }
}
