/*
 * Value categories that select which branch ContainerItemValidate uses for an item.
 */
namespace JalriZa;

public enum ValidateContainerItemValueType
{
    ContainerItemValueTypeString,
    ContainerItemValueTypeDate,
    ContainerItemValueTypeBool,
    ContainerItemValueTypeInt,
    ContainerItemValueTypeFloat,
    ContainerItemValueTypeProtected,
}
