using System;

namespace MtoSerializationLib.Attributes;

/// <summary>
/// Lists the types that may appear in the members of the marked class when it is serialized.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public sealed class JalrotorSerializationKnownTypesAttribute : Attribute
{
    public JalrotorSerializationKnownTypesAttribute(params Type[] knownTypes)
    {
        KnownTypes = knownTypes;
    }

    public Type[] KnownTypes { get; }
}
