/*
 * Selects which part of a password item's quality the converter returns: value, text or color.
 */
namespace PsrWpfClient.Wpf.Converter
{
    public enum PasswordListItemQualityConverterResult
    {
        PasswordListItemQualityConverterResultValue,
        PasswordListItemQualityConverterResultText,
        PasswordListItemQualityConverterResultColor,
    }
}
