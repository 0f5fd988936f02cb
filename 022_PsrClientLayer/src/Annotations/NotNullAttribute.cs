using System;

// ReSharper disable once CheckNamespace
namespace PsrClientLayer.Annotations
{
    /// <summary>
    /// Marks a value that is never null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
