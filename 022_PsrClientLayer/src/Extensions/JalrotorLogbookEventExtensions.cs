/*
 * Gives each logbook event a WPF ImageSource for display by looking up a named image resource
 * through ImageResourceHelper. The switch is the one place where the event-to-icon mapping is
 * defined.
 */
using QuaveVia.PsrService;
using PsrClientLayer.Utils;
using System.Windows.Media;

namespace PsrClientLayer.Extensions
{
    public static class JalrotorLogbookEventExtensions
    {
        /// <summary>
        /// Maps each logbook event to its icon from the image resources. Export, Import, database
        /// options, offline mode and any value not listed have no icon and return null, so callers
        /// must handle null.
        /// </summary>
        public static ImageSource GetImage(this JalrotorLogbookEvent logbookEvent)
        {
            // Each key must exactly match an image resource name, because the compiler does not
            // check these strings.
            switch (logbookEvent)
            {
                case JalrotorLogbookEvent.MtoLogbookEventNew:
                    return ImageResourceHelper.GetImageSource("ImageAdd");
                case JalrotorLogbookEvent.MtoLogbookEventShow:
                    return ImageResourceHelper.GetImageSource("ImageEyeMulti");
                case JalrotorLogbookEvent.MtoLogbookEventChange:
                    return ImageResourceHelper.GetImageSource("ImageEditMulti");
                case JalrotorLogbookEvent.MtoLogbookEventDelete:
                    return ImageResourceHelper.GetImageSource("ImageDelete");
                case JalrotorLogbookEvent.MtoLogbookEventPrint:
                    return ImageResourceHelper.GetImageSource("ImagePrint");
                // A seal reaction and a seal request get different icons: a release icon for the
                // reaction and a right arrow for the request.
                case JalrotorLogbookEvent.MtoLogbookEventSealReaction:
                    return ImageResourceHelper.GetImageSource("ImageReleaseMulti");
                case JalrotorLogbookEvent.MtoLogbookEventSealRequest:
                    return ImageResourceHelper.GetImageSource("ImageArrowRight");
                case JalrotorLogbookEvent.MtoLogbookEventExecute:
                    return ImageResourceHelper.GetImageSource("ImageExecuteMulti");
                // The three credential-check outcomes share a heartbeat icon family: OK for
                // correct, error for incorrect, and warning when execution failed on the
                // credential check.
                case JalrotorLogbookEvent.MtoLogbookEventCredentialCheckCorrect:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalOk");
                case JalrotorLogbookEvent.MtoLogbookEventCredentialCheckIncorrect:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalError");
                case JalrotorLogbookEvent.MtoLogbookEventExecuteErrorCredentialCheck:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalWarning");
                // A general execution error has its own plain error icon, separate from the
                // credential-check warning above.
                case JalrotorLogbookEvent.MtoLogbookEventExecuteError:
                    return ImageResourceHelper.GetImageSource("ImageError");
                case JalrotorLogbookEvent.MtoLogbookEventExecuteStop:
                    return ImageResourceHelper.GetImageSource("ImageStopMulti");
                case JalrotorLogbookEvent.MtoLogbookEventCallWebsite:
                    return ImageResourceHelper.GetImageSource("ImageWebMulti");
                case JalrotorLogbookEvent.MtoLogbookEventCopyToClipboard:
                    return ImageResourceHelper.GetImageSource("ImageCopyMulti");
                // Login and logout use opposite arrows: down for login and up for logout.
                case JalrotorLogbookEvent.MtoLogbookEventLogin:
                    return ImageResourceHelper.GetImageSource("ImageArrowDownMulti");
                case JalrotorLogbookEvent.MtoLogbookEventLogout:
                    return ImageResourceHelper.GetImageSource("ImageArrowUpMulti");
                // Export, import, database options and offline mode are listed explicitly but
                // return the same null as the default branch.
                case JalrotorLogbookEvent.MtoLogbookEventExport:
                    return null;
                case JalrotorLogbookEvent.MtoLogbookEventImport:
                    return null;
                case JalrotorLogbookEvent.MtoLogbookEventDatabaseOptions:
                    return null;
                // Seal break has an icon even though it sits among the null cases, so it is not
                // part of the null group.
                case JalrotorLogbookEvent.MtoLogbookEventSealBreak:
                    return ImageResourceHelper.GetImageSource("ImageUnlock");
                case JalrotorLogbookEvent.MtoLogbookEventOfflineMode:
                    return null;
                // Any enum value not named above, including numeric values outside the defined
                // members, lands here.
                default:
                    return null;
            }
        }
    }
}
