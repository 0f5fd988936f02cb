using System;

// ReSharper disable once CheckNamespace
namespace PsrClientLayer.Annotations
{
    /// <summary>
    /// Marks a value that may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
