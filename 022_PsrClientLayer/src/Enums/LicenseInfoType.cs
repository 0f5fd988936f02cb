/*
 * Severity of a licence message: info, warning or error.
 */
namespace PsrClientLayer.Enums
{
    public enum LicenseInfoType
    {
        Info,
        Warning,
        Error
    }
}
