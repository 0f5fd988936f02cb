/*
 * Selects which result a password-quality conversion yields: a value, a text or a color.
 */
using DevExpress.Xpf.Ribbon;

namespace PsrOfflineWpfClient.Wpf.Enums
{
    public enum PasswordListItemQualityConverterResult
    {
        PasswordListItemQualityConverterResultValue,
        PasswordListItemQualityConverterResultText,
        PasswordListItemQualityConverterResultColor
    }
}
