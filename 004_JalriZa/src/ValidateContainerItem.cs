/*
 * Holds one container field's definition (name, type, constraints) together with typed slots for
 * its value. ContainerItemValidate reads Value for string and protected types and the nullable
 * typed properties for dates, ints and decimals. ValueType maps the declared item type onto one of
 * those value categories.
 */
using System;

namespace JalriZa;

public class ValidateContainerItem
{
    public string Name { get; set; }

    public string Description { get; set; }

    /// <summary>
    /// Holds the value for all string-like and password item types; it is checked against
    /// MinLength, MaxLength, AllowedChars and Regex.
    /// </summary>
    public string Value { get; set; }

    public string ValueMemo { get; set; }

    public DateTime? ValueDate { get; set; }

    public bool? ValueBool { get; set; }

    public int? ValueInt { get; set; }

    public decimal? ValueDecimal { get; set; }

    /// <summary>
    /// When true, a null or blank value (or a missing typed value) is reported as a mandatory
    /// error.
    /// </summary>
    public bool Mandatory { get; set; }

    public int Position { get; set; }

    /// <summary>
    /// 0 disables the minimum-length check, and the same holds for MaxLength.
    /// </summary>
    public int MinLength { get; set; }

    public int MaxLength { get; set; }

    /// <summary>
    /// Set of permitted characters; a null or whitespace-only string turns the check off.
    /// </summary>
    public string AllowedChars { get; set; }

    /// <summary>
    /// Pattern matched with Regex.IsMatch against non-empty values; a pattern that fails to parse
    /// is reported rather than thrown.
    /// </summary>
    public string Regex { get; set; }

    public ValidateContainerItemType ContainerItemType { get; set; }

    /// <summary>
    /// Computed on each read, so it always follows ContainerItemType and cannot be set on its own.
    /// </summary>
    public ValidateContainerItemValueType ValueType
    {
        get
        {
            switch (ContainerItemType)
            {
                case ValidateContainerItemType.ContainerItemText:
                case ValidateContainerItemType.ContainerItemUserName:
                case ValidateContainerItemType.ContainerItemUrl:
                case ValidateContainerItemType.ContainerItemIp:
                case ValidateContainerItemType.ContainerItemEmail:
                case ValidateContainerItemType.ContainerItemPhone:
                case ValidateContainerItemType.ContainerItemList:
                case ValidateContainerItemType.ContainerItemHeader:
                case ValidateContainerItemType.ContainerItemMemo:
                case ValidateContainerItemType.ContainerItemHostName:
                    return ValidateContainerItemValueType.ContainerItemValueTypeString;
                case ValidateContainerItemType.ContainerItemDate:
                    return ValidateContainerItemValueType.ContainerItemValueTypeDate;
                case ValidateContainerItemType.ContainerItemCheck:
                    return ValidateContainerItemValueType.ContainerItemValueTypeBool;
                case ValidateContainerItemType.ContainerItemInt:
                    return ValidateContainerItemValueType.ContainerItemValueTypeInt;
                case ValidateContainerItemType.ContainerItemDecimal:
                    return ValidateContainerItemValueType.ContainerItemValueTypeFloat;
                // Password types, and any numeric value outside the declared members, fall to
                // Protected, which receives only the presence check.
                case ValidateContainerItemType.ContainerItemPassword:
                case ValidateContainerItemType.ContainerItemPasswordMemo:
                default: return ValidateContainerItemValueType.ContainerItemValueTypeProtected;
            }
        }
    }
}
