namespace BridaTix.Annotations
{
  /// <summary>
  /// Condition an assertion method is expected to check on its marked parameter; values are fixed
  /// at 0 to 3.
  /// </summary>
  public enum AssertionConditionType
  {
    /// <summary>Indicates that the marked parameter should be evaluated to true</summary>
    IS_TRUE = 0,
    /// <summary>Indicates that the marked parameter should be evaluated to false</summary>
    IS_FALSE = 1,
    /// <summary>Indicates that the marked parameter should be evaluated to null value</summary>
    IS_NULL = 2,
    /// <summary>Indicates that the marked parameter should be evaluated to non-null value</summary>
    IS_NOT_NULL = 3,
  }
}
