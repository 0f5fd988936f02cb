/*
 * Declares the kinds of container items; ValidateContainerItem.ValueType maps each of them to a
 * value category that decides which checks run.
 */
namespace JalriZa;

public enum ValidateContainerItemType
{
    ContainerItemText,
    ContainerItemPassword,
    ContainerItemDate,
    ContainerItemCheck,
    ContainerItemUrl,
    ContainerItemEmail,
    ContainerItemPhone,
    ContainerItemList,
    ContainerItemHeader,
    ContainerItemMemo,
    ContainerItemPasswordMemo,
    ContainerItemInt,
    ContainerItemDecimal,
    ContainerItemUserName,
    ContainerItemIp,
    ContainerItemHostName,
}
