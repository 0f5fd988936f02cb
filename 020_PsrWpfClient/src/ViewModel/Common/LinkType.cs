/*
 * Ways a link can be shared: desktop shortcut, clipboard or email.
 */
namespace PsrWpfClient.ViewModel.Common
{
    public enum LinkType
    {
        LinkDesktopShortcut,
        LinkClipboard,
        LinkEmail
    }
}
