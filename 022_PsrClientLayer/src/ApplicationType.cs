/*
 * Lists the kinds of client application, with None as the zero default.
 */
namespace PsrClientLayer
{
    public enum ApplicationType
    {
        None,
        Asp,
        Wpf,
        Sso
    }
}
