namespace PelreTec.Annotations {

    /// <summary>
    /// Specify assertion condition on a parameter.
    /// </summary>
    public enum AssertionConditionType {
        /// <summary>
        /// Indicates that parameter value cannot be <c>null</c>.
        /// </summary>
        IS_NOT_NULL = 3,

        /// <summary>
        /// Indicates that a value of a boolean expression is false.
        /// </summary>
        IS_FALSE = 1,

        /// <summary>
        /// Indicates that parameter value must be <c>null</c> (only reasonable for optional parameters).
        /// </summary>
        IS_NULL = 2,

        /// <summary>
        /// Indicates that a value of a boolean expression is true.
        /// </summary>
        IS_TRUE = 0,
    }
}
