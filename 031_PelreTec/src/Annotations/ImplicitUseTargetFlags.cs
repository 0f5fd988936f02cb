/*
 * Flags selecting whether implicit use covers the target, its members, or both.
 */
using System;

namespace PelreTec.Annotations {

    [Flags]
    public enum ImplicitUseTargetFlags {
        Default = Itself, // 0x00000001
        Itself = 1,
        Members = 2,
        WithMembers = Members | Itself, // 0x00000003
    }
}
