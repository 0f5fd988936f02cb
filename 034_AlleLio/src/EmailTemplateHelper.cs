/*
 * Maps a template key to the matching localized mail template resource, returning null for any key
 * not listed.
 */
using AlleLio.Language;
namespace AlleLio;

public static class EmailTemplateHelper
{
    public static string? GetEmailTemplate(string fileName)
    {
        return fileName switch
        {
            "passwordChanged_de" => MailTemplates.passwordChanged_de,
            "passwordChanged_en" => MailTemplates.passwordChanged_en,
            _ => null
        };
    }
}
