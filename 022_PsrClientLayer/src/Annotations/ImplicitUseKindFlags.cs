using System;

// ReSharper disable once CheckNamespace
namespace PsrClientLayer.Annotations
{
    /// <summary>
    ///   Determines the kind of the item
    ///   Mark sample: [<see cref="ImplicitUseKindFlags"/>]
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// Default combines Access, Assign and fixed-signature instantiation, so it equals 7; it is
        /// declared before its parts, which C# allows because enum members may reference later
        /// constants.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>
        /// Only entity marked with attribute considered used
        /// </summary>
        Access = 1,
        
        /// <summary>
        /// Indicates implicit assignment to a member
        /// </summary>
        Assign = 2,

        /// <summary>
        /// Indicates implicit instantiation of a type with fixed constructor signature.
        /// That means any unused constructor parameters won't be reported as such.
        /// </summary>
        InstantiatedWithFixedConstructorSignature = 4,

        /// <summary>
        /// Indicates implicit instantiation of a type
        /// </summary>
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
