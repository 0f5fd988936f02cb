/*
 * Source formats for password import, with Csv as the zero default.
 */
namespace PsrClientLayer.Enums
{
    public enum PasswordImportType
    {
        Csv,
        KeePass
    }
}
