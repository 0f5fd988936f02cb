/*
 * Kinds of external link: password, copy, document, Rdp, Ssh, Sso.
 */
namespace PsrClientLayer.Enums
{
    public enum ExternalLinkTypes
    { 
        Password,
        PasswordCopy,
        Document,
        Rdp,
        Ssh,
        Sso
    }
}
