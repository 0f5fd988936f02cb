/*
 * Stores typed settings on an application as a JSON string in ApplicationSettings and reads them
 * back into T, so writer and reader must use compatible types.
 */
using AlleRo;
using QuaveVia.PsrService;

namespace PsrClientLayer.Extensions
{
    public static class JalrotorApplicationExtensions
    {
        public static void SetSettings<T>(this JalrotorApplication application, T settings)
            where T : IJalrotorSerializeable
        {
            application.ApplicationSettings = settings.GetJson();
        }

        public static T GetSettings<T>(this JalrotorApplication application)
            where T : IJalrotorSerializeable
        {
            return MtoSerializationLib.JsonSerializer.DeserializeObject<T>(application.ApplicationSettings);
        }
    }
}
