/*
 * Two default strings: a pipe-separated extension list without leading dots, and a title suffix
 * with {Edition} and {Version} placeholders.
 */
namespace WelroDex
{
    public static class OptionDefaultValues
    {
        public const string DefaultAllowedDocumentTypes = "png|pdf|doc|docx|dot|dotm|dotx|xls|xlsx|xlr|wps|jpg|gif|rtf|txt|ppt|pptx|pps|ppm|vss|vssm|vstm|one|onepkg|pfx|htm|html|lic|ini|xml";

        public const string DefaultCustomClientTitle = "- {Edition} ({Version})";
    }
}
