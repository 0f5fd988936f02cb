using System;

namespace BridaTix.Annotations
{
  /// <summary>
  /// Bit flags for the kind of implicit use of a symbol.
  /// </summary>
  [Flags]
  public enum ImplicitUseKindFlags
  {
    /// <summary>
    /// 7 equals Access | Assign | InstantiatedWithFixedConstructorSignature (1 + 2 + 4).
    /// </summary>
    Default = 7,
    Access = 1,
    Assign = 2,
    /// <summary>Indicates implicit instantiation of a type with fixed constructor signature. That means any unused constructor parameters won't be reported as such.</summary>
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8,
  }
}
