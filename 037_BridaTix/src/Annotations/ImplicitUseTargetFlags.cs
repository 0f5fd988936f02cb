using System;

namespace BridaTix.Annotations
{
  /// <summary>
  /// Bit flags for which parts of a symbol count as implicitly used.
  /// </summary>
  [Flags]
  public enum ImplicitUseTargetFlags
  {
    /// <summary>
    /// Default and Itself share the value 1, so they are indistinguishable at runtime.
    /// </summary>
    Default = 1,
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used.</summary>
    Members = 2,
    /// <summary>
    /// Equals 3.
    /// </summary>
    WithMembers = Members | Itself,
  }
}
