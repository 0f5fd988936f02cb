using System;
using JalriZa;
using JalrotorExceptionLib;
using Xunit;

namespace Security.Tests.JalriZa
{
    public class ContainerItemValidateTests
    {
        private static ValidateContainerItem Item(ValidateContainerItemType type, string value = null) =>
            new ValidateContainerItem { Name = "Field", ContainerItemType = type, Value = value };

        private static void AssertRefused(ValidateContainerItem item, JalrotorExceptionCode code, JalrotorExceptionPlausibilityType type, bool checkValue = true)
        {
            var result = ContainerItemValidate.CheckContainerItem(item, checkValue);
            Assert.NotNull(result);
            Assert.Equal(code, result.PlausibilityCode);
            Assert.Equal(type, result.PlausibilityType);
        }

        [Theory]
        [InlineData(ValidateContainerItemType.ContainerItemText, "some text")]
        [InlineData(ValidateContainerItemType.ContainerItemEmail, "first.last@example.com")]
        [InlineData(ValidateContainerItemType.ContainerItemIp, "192.168.10.1")]
        [InlineData(ValidateContainerItemType.ContainerItemPhone, "+49 (0) 123-456")]
        [InlineData(ValidateContainerItemType.ContainerItemUrl, "https://www.example.com/login")]
        public void GoodItemPasses(ValidateContainerItemType type, string value)
        {
            var item = Item(type, value);
            item.MaxLength = 100;

            Assert.Null(ContainerItemValidate.CheckContainerItem(item, true));
        }

        [Fact]
        public void MemoAndDateWithinLimitsPass()
        {
            Assert.Null(ContainerItemValidate.CheckContainerItem(Item(ValidateContainerItemType.ContainerItemMemo, new string('m', 2000)), true));
            var date = Item(ValidateContainerItemType.ContainerItemDate);
            date.ValueDate = new DateTime(2024, 2, 29);
            Assert.Null(ContainerItemValidate.CheckContainerItem(date, true));
        }

        [Fact]
        public void BadNameIsRefusedEvenWithoutValueCheck()
        {
            var empty = Item(ValidateContainerItemType.ContainerItemText);
            empty.Name = " ";
            AssertRefused(empty, JalrotorExceptionCode.addBaseContainerItemEmptyName, JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory, false);

            var tooLong = Item(ValidateContainerItemType.ContainerItemText);
            tooLong.Name = new string('n', 256);
            AssertRefused(tooLong, JalrotorExceptionCode.addBaseContainerItemNameToMuchChars, JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum, false);

            // Without the value check a bad value is not looked at.
            Assert.Null(ContainerItemValidate.CheckContainerItem(Item(ValidateContainerItemType.ContainerItemEmail, "no mail"), false));
        }

        [Theory]
        [InlineData(ValidateContainerItemType.ContainerItemText, 451, 0, 0, null, null, JalrotorExceptionCode.itemValueTooMuchChars, JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum)]
        [InlineData(ValidateContainerItemType.ContainerItemText, 2, 3, 0, null, null, JalrotorExceptionCode.itemVaklueToFewChars, JalrotorExceptionPlausibilityType.PlausibilityTypeMinimum)]
        [InlineData(ValidateContainerItemType.ContainerItemUrl, 11, 0, 10, null, null, JalrotorExceptionCode.itemValueTooMuchChars, JalrotorExceptionPlausibilityType.PlausibilityTypeMaximum)]
        [InlineData(ValidateContainerItemType.ContainerItemText, 5, 0, 0, "abc", null, JalrotorExceptionCode.itemValueContainsNotAllowedChars, JalrotorExceptionPlausibilityType.PlausibilityTypeWrongChars)]
        [InlineData(ValidateContainerItemType.ContainerItemText, 5, 0, 0, null, "[a-z", JalrotorExceptionCode.itemValueNotComplete, JalrotorExceptionPlausibilityType.PlausibilityTypeRegex)]
        [InlineData(ValidateContainerItemType.ContainerItemText, 5, 0, 0, null, "^[0-9]+$", JalrotorExceptionCode.itemValueRegexNotMatch, JalrotorExceptionPlausibilityType.PlausibilityTypeFormat)]
        [InlineData(ValidateContainerItemType.ContainerItemText, 5, 0, 0, null, "(x", JalrotorExceptionCode.itemValueRegexNotValid, JalrotorExceptionPlausibilityType.PlausibilityTypeRegex)]
        public void StringValueOutsideItsRulesIsRefused(ValidateContainerItemType type, int length, int min, int max, string? allowedChars, string? regex,
            JalrotorExceptionCode code, JalrotorExceptionPlausibilityType plausibilityType)
        {
            var item = Item(type, new string('x', length));
            item.MinLength = min;
            item.MaxLength = max;
            item.AllowedChars = allowedChars;
            item.Regex = regex;

            AssertRefused(item, code, plausibilityType);
        }

        [Theory]
        [InlineData(ValidateContainerItemType.ContainerItemEmail, "name@example", JalrotorExceptionCode.itemValueInvalidEmail)]
        [InlineData(ValidateContainerItemType.ContainerItemIp, "192.168.1", JalrotorExceptionCode.itemValueInvalidIP)]
        [InlineData(ValidateContainerItemType.ContainerItemPhone, "0800-CALL-ME", JalrotorExceptionCode.itemValueInvalidPhoneNumber)]
        [InlineData(ValidateContainerItemType.ContainerItemUrl, "not an url", JalrotorExceptionCode.itemValueInvalidURL)]
        public void WrongFormatIsRefused(ValidateContainerItemType type, string value, JalrotorExceptionCode code)
        {
            AssertRefused(Item(type, value), code, JalrotorExceptionPlausibilityType.PlausibilityTypeFormat);
        }

        [Theory]
        [InlineData(ValidateContainerItemType.ContainerItemText)]
        [InlineData(ValidateContainerItemType.ContainerItemDate)]
        [InlineData(ValidateContainerItemType.ContainerItemInt)]
        [InlineData(ValidateContainerItemType.ContainerItemDecimal)]
        [InlineData(ValidateContainerItemType.ContainerItemPassword)]
        public void MandatoryItemWithoutValueIsRefused(ValidateContainerItemType type)
        {
            var item = Item(type, " ");
            item.Mandatory = true;

            AssertRefused(item, JalrotorExceptionCode.itemEmptyEmail, JalrotorExceptionPlausibilityType.PlausibilityTypeMandatory);
        }

        [Fact]
        public void DateOutsideTheDatabaseRangeIsRefused()
        {
            var item = Item(ValidateContainerItemType.ContainerItemDate);
            item.ValueDate = new DateTime(1752, 12, 31);
            AssertRefused(item, JalrotorExceptionCode.itemValueDateTooSmall, JalrotorExceptionPlausibilityType.PlausibilityTypeByDatabase);

            item.ValueDate = DateTime.MaxValue;
            AssertRefused(item, JalrotorExceptionCode.itemValueDateTooBig, JalrotorExceptionPlausibilityType.PlausibilityTypeByDatabase);
        }
    }
}
