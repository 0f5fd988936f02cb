using TelneNia.Handler;
using TelneNia.Utils;
using PelreTec.Structure;
using System.Windows.Media;

namespace TelneNia.Extensions
{
    /// <summary>
    /// Extension helpers for entity images and right checks.
    /// </summary>
    public static class DataExtension
    {
        public static ImageSource GetImage(this OmDataEntity data)
        {
            return ImageResourceHelper.GetImageSource(data.GetImageName());
        }

        /// <summary>
        /// Get the rights from right handler.
        /// </summary>
        /// <param name="data">Data instance.</param>
        /// <param name="sessionId">Session ID.</param>
        /// <returns>Rights.</returns>
        public static OmRights? GetRights(this OmDataEntity data, OmSessionId sessionId)
        {
            var session = HandlerManager.GetSession(sessionId);
            // Returns null when there is no session or when the handler finds no rights.
            return session?.RightHandler.GetCurrentConnectionDataRights(data.Id);
        }

        /// <summary>
        /// Checks the rights from right handler for the given rights.
        /// </summary>
        /// <param name="data">Data instance.</param>
        /// <param name="sessionId">Session ID.</param>
        /// <param name="rights">data right.</param>
        /// <returns>true if the current rights contain the given rights, otherwise false.</returns>
        public static bool CheckRights(this OmDataEntity data, OmSessionId sessionId, OmRights rights)
        {
            if (data == null)
                return false;

            OmRights? haveRights = GetRights(data, sessionId);
            // HasFlag requires all given flags to be present. Passing no flags (value 0) is true
            // whenever any rights value exists.
            return haveRights.HasValue && haveRights.Value.HasFlag(rights);
        }
    }
}
