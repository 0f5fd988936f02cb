using System;

namespace PelreTec.Annotations {
    /// <summary>
    /// Marks a value that must not be null (for code analysis only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Delegate)]
    public sealed class NotNullAttribute : Attribute {
    }
}
