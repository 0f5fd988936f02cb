using AlleLio.Language;
using BridaTix.BindingObjects;

namespace BridaTix.Helpers
{
    /// <summary>
    /// The texts shown for the password quality levels in password boxes.
    /// </summary>
    public static class PasswordTextHelper
    {
        public static PasswordBoxQualityTexts DefaultQualityTexts => new PasswordBoxQualityTexts(
            HandlerResource.PasswordQualityLevel0Name,
            HandlerResource.PasswordQualityLevel1Name,
            HandlerResource.PasswordQualityLevel2Name);
    }
}
