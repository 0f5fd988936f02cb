/*
 * Flags naming the ways code may be used implicitly, combinable bitwise.
 */
using System;

namespace PelreTec.Annotations {

    [Flags]
    public enum ImplicitUseKindFlags {
        /// <summary>
        /// Default combines the first three bits, giving value 7.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature, // 0x00000007
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
