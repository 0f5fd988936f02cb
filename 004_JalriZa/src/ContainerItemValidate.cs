/*
 * Checks a single ValidateContainerItem and reports the first rule it breaks as a
 * JalrotorExceptionPlausibilityItem, or returns null when every check passes. The name is always
 * checked first. The value checks run only when the caller asks for them, and they branch on
 * ValueType, which the item derives from its ContainerItemType. String values go through length,
 * character-set, regex and type-specific format checks in a fixed order. Date, int, decimal and
 * protected values mostly get presence checks, plus a database range check for dates. Failures are
 * returned as objects rather than thrown; only a null item throws.
 */
using JalrotorExceptionLib;
using JalrotorStringLib;
using System;
using System.Data.SqlTypes;
using System.Linq;
using System.Text.RegularExpressions;

namespace JalriZa;

/// <summary>
/// Stateless validator: every result depends only on the item and flag passed in.
/// </summary>
public static class ContainerItemValidate
{
    /// <summary>
    /// Stops at the first failing rule, so the order of the checks decides which error a caller
    /// sees when several rules are broken at once. When checkValue is false, only the name rules
    /// are applied.
    /// </summary>
    public static JalrotorExceptionPlausibilityItem CheckContainerItem(ValidateContainerItem item, bool checkValue)
    {
        // A null item is the only input that throws; every other problem is reported through the
        // returned object.
        if (item == null)
            throw new ArgumentNullException(nameof(item));

        // Whitespace-only names count as empty here, so a name of "   " is rejected as
        // mandatory-missing, not accepted.
        if (string.IsNullOrWhiteSpace(item.Name))
            return new JalrotorExceptionPlausibilityItem("AddBaseContainerItem: Empty names are not allowed.", JalrotorExceptionCode.addBaseContainerItemEmptyName)
            {
                PlausibilityObjectName = "Name",
                PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
            };

        // The limit is inclusive: a 255-char name passes and a 256-char name fails.
        // PlausibilityObjectName is the literal "Name" because the item's name itself is the
        // invalid field.
        if (item.Name.Length > 255)
            return new JalrotorExceptionPlausibilityItem("AddBaseContainerItem: Name must not exceed the maximum length of 255 chars.", JalrotorExceptionCode.addBaseContainerItemNameToMuchChars)
            {
                PlausibilityObjectName = "Name",
                PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum,
            };

        if (!checkValue)
            return null;

        // ValueType is computed from ContainerItemType on each read. The Bool type has no case
        // here, so a Check item passes once its name is valid.
        switch (item.ValueType)
        {
            case ValidateContainerItemValueType.ContainerItemValueTypeString:
                // Fixed 450-char ceiling for all string items except Memo and Url, which are
                // exempt. It is applied before Mandatory and before MaxLength, so a 500-char Text
                // value with MaxLength 100 gets this error, not the MaxLength one.
                if (item.ContainerItemType != ValidateContainerItemType.ContainerItemMemo && item.ContainerItemType != ValidateContainerItemType.ContainerItemUrl && item.Value != null && item.Value.Length > 450)
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value too much Chars.", JalrotorExceptionCode.itemValueTooMuchChars)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum,
                    };
                }

                // Null, empty or whitespace-only values fail only when the item is Mandatory;
                // optional empty values continue to the later checks.
                if (item.Mandatory && string.IsNullOrWhiteSpace(item.Value))
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Empty value are not allowed.", JalrotorExceptionCode.itemEmptyEmail)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
                    };
                }

                // MinLength 0 disables this rule, and a null Value skips it. An empty string is
                // not null, so an optional item with Value "" and MinLength 3 fails here (0 < 3).
                if (item.MinLength > 0 && item.Value != null && item.Value.Length < item.MinLength)
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value too few Chars.", JalrotorExceptionCode.itemVaklueToFewChars)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMinimum,
                    };
                }

                // MaxLength 0 means no item-specific limit. For Memo and Url items this is the
                // only length cap, because they skip the 450 rule.
                if (item.MaxLength > 0 && item.Value != null && item.Value.Length > item.MaxLength)
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value too much Chars.", JalrotorExceptionCode.itemValueTooMuchChars)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum,
                    };
                }

                // Every character of Value must appear in AllowedChars. For example, with
                // AllowedChars "0123456789", "12a" fails on 'a'. A whitespace-only AllowedChars
                // disables the rule, and an empty Value passes because it has no characters to
                // test.
                if (!string.IsNullOrWhiteSpace(item.AllowedChars) && item.Value != null && !item.Value.All(c => item.AllowedChars.Contains(c)))
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value contains not allowed Chars.", JalrotorExceptionCode.itemValueContainsNotAllowedChars)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeWrongChars,
                    };
                }

                // Pre-check on the pattern: a pattern containing "[" but no "]" (for example
                // "[a-z") is reported as incomplete before any match is attempted. So such
                // patterns never reach the invalid-regex branch below.
                if (!string.IsNullOrWhiteSpace(item.Regex) && !string.IsNullOrEmpty(item.Value) && item.Regex.Contains("[") && !item.Regex.Contains("]"))
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value is not complete", JalrotorExceptionCode.itemValueNotComplete)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeRegex,
                    };
                }

                try
                {
                    // The match is skipped for empty or null values, so an optional field with a
                    // pattern accepts "". IsMatch is unanchored unless the pattern itself uses ^
                    // and $, so a partial match is enough.
                    if (!string.IsNullOrWhiteSpace(item.Regex) && !string.IsNullOrEmpty(item.Value) && !Regex.IsMatch(item.Value, item.Regex))
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value does not match the regex.", JalrotorExceptionCode.itemValueRegexNotMatch)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeFormat,
                        };
                    }
                }
                catch (Exception)
                {
                    // Any exception from the match, such as the ArgumentException Regex throws for
                    // a malformed pattern, is turned into an invalid-regex result instead of
                    // escaping to the caller.
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Given regex to match is invalid", JalrotorExceptionCode.itemValueRegexNotValid)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeRegex,
                    };
                }

                // The format checks for email, IP, phone and URL run only for non-blank values, so
                // an optional blank field passes them. The email rule itself lives in the
                // IsValidEmail string extension.
                if (item.ContainerItemType == ValidateContainerItemType.ContainerItemEmail && !string.IsNullOrWhiteSpace(item.Value) && !item.Value.IsValidEmail())
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value is not a valid email.", JalrotorExceptionCode.itemValueInvalidEmail)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeFormat,
                    };
                }

                // Same pattern as the email check, using the IsValidIpAddress extension.
                if (item.ContainerItemType == ValidateContainerItemType.ContainerItemIp && !string.IsNullOrWhiteSpace(item.Value) && !item.Value.IsValidIpAddress())
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value is not a valid Ip.", JalrotorExceptionCode.itemValueInvalidIP)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeFormat,
                    };
                }

                // The pattern allows an optional leading '+', an optional digit group, an optional
                // parenthesised group, and then requires the value to end in a digit. For example,
                // "+49 (30) 123-456" matches. "5" fails because at least two characters are
                // needed, and "12a4" fails because letters never match.
                if (item.ContainerItemType == ValidateContainerItemType.ContainerItemPhone && !string.IsNullOrWhiteSpace(item.Value) && !Regex.IsMatch(item.Value.ToLower(), @"^\+?(\d[\d-. ]+)?(\([\d-. ]+\))?[\d-. ]+\d$"))
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value is not a valid phone number.", JalrotorExceptionCode.itemValueInvalidPhoneNumber)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeFormat,
                    };
                }

                // Url items are exempt from the 450-char rule, but they still honour MaxLength and
                // are checked with IsValidUrl.
                if (item.ContainerItemType == ValidateContainerItemType.ContainerItemUrl && !string.IsNullOrWhiteSpace(item.Value) && !item.Value.IsValidUrl())
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Value is not a valid URL.", JalrotorExceptionCode.itemValueInvalidURL)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeFormat,
                    };
                }

                break;
            // Date, int and float items read their own typed property instead of Value, so a Value
            // string set on them is ignored.
            case ValidateContainerItemValueType.ContainerItemValueTypeDate:
                if (item.Mandatory)
                {
                    if (!item.ValueDate.HasValue)
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Empty value are not allowed.", JalrotorExceptionCode.itemEmptyEmail)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
                        };
                    }
                }

                if (item.ValueDate.HasValue)
                {
                    // The range is bounded by SqlDateTime so that the value can be stored in the
                    // database's datetime column. default(DateTime), that is DateTime.MinValue,
                    // lies below SqlDateTime.MinValue and is rejected here.
                    if (item.ValueDate.Value < (DateTime)SqlDateTime.MinValue)
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Date value is too small for database", JalrotorExceptionCode.itemValueDateTooSmall)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeByDatabase,
                        };
                    }

                    if (item.ValueDate.Value > (DateTime)SqlDateTime.MaxValue)
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Date value is too big for database", JalrotorExceptionCode.itemValueDateTooBig)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeByDatabase,
                        };
                    }
                }
                break;
            // Int items get only a presence check; no range or MinLength/MaxLength rule applies to
            // ValueInt.
            case ValidateContainerItemValueType.ContainerItemValueTypeInt:
                if (item.Mandatory)
                {
                    if (!item.ValueInt.HasValue)
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Empty value are not allowed.", JalrotorExceptionCode.itemEmptyEmail)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
                        };
                    }
                }
                break;
            // The Float value type comes from Decimal items and is read from ValueDecimal; as with
            // ints, only presence is checked.
            case ValidateContainerItemValueType.ContainerItemValueTypeFloat:
                if (item.Mandatory)
                {
                    if (!item.ValueDecimal.HasValue)
                    {
                        return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Empty value are not allowed.", JalrotorExceptionCode.itemEmptyEmail)
                        {
                            PlausibilityObjectName = item.Name,
                            PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
                        };
                    }
                }
                break;
            // Password-type values are checked only for presence. Length, allowed-character, regex
            // and format rules are not applied to them.
            case ValidateContainerItemValueType.ContainerItemValueTypeProtected:
                if (item.Mandatory && string.IsNullOrWhiteSpace(item.Value))
                {
                    return new JalrotorExceptionPlausibilityItem("CheckContainerItemValue: Empty value are not allowed.", JalrotorExceptionCode.itemEmptyEmail)
                    {
                        PlausibilityObjectName = item.Name,
                        PlausibilityType = JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory,
                    };
                }
                break;
        }

        // Null is the success signal; callers must treat any non-null result as the first rule
        // that failed.
        return null;
    }
}
