using System;

namespace MtoSerializationLib.Attributes;

/// <summary>
/// Marks a class that the serializer may write and read; IsSerializable says it is meant to be
/// stored (e.g. settings files).
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public sealed class DataContractAttribute : Attribute
{
    public bool IsSerializable { get; set; }
}
