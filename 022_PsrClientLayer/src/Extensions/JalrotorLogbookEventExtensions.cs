using QuaveVia.PsrService;
using PsrClientLayer.Utils;
using System.Windows.Media;

namespace PsrClientLayer.Extensions
{
    public static class JalrotorLogbookEventExtensions
    {
        /// <summary>
        /// Maps each logbook event to its icon from the image resources. Export, Import, Setup,
        /// OpenRemoteSession and any value not listed have no icon and return null, so callers must
        /// handle null.
        /// </summary>
        public static ImageSource GetImage(this JalrotorLogbookEvent logbookEvent)
        {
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
                case JalrotorLogbookEvent.LogbookEventRelease:
                    return ImageResourceHelper.GetImageSource("ImageReleaseMulti");
                case JalrotorLogbookEvent.LogbookEventOperationReceive:
                    return ImageResourceHelper.GetImageSource("ImageArrowLeft");
                case JalrotorLogbookEvent.LogbookEventOperationRequest:
                    return ImageResourceHelper.GetImageSource("ImageArrowRight");
                // Process and ScriptExecuted share the execute icon.
                case JalrotorLogbookEvent.LogbookEventOperationProcess:
                case JalrotorLogbookEvent.MtoLogbookEventExecute:
                    return ImageResourceHelper.GetImageSource("ImageExecuteMulti");
                case JalrotorLogbookEvent.LogbookEventHeartbeatOk:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalOk");
                case JalrotorLogbookEvent.LogbookEventHeartbeatError:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalError");
                case JalrotorLogbookEvent.LogbookEventHeartbeatWarning:
                    return ImageResourceHelper.GetImageSource("ImageHeartbeatSignalWarning");
                // Operation and script errors share the error icon.
                case JalrotorLogbookEvent.LogbookEventOperationError:
                case JalrotorLogbookEvent.MtoLogbookEventExecuteError:
                    return ImageResourceHelper.GetImageSource("ImageError");
                case JalrotorLogbookEvent.LogbookEventOperationCancel:
                    return ImageResourceHelper.GetImageSource("ImageStopMulti");
                case JalrotorLogbookEvent.LogbookEventWebServerConnect:
                    return ImageResourceHelper.GetImageSource("ImageWebMulti");
                case JalrotorLogbookEvent.MtoLogbookEventCopyToClipboard:
                    return ImageResourceHelper.GetImageSource("ImageCopyMulti");
                case JalrotorLogbookEvent.LogbookEventPasteFromClipboard:
                    return ImageResourceHelper.GetImageSource("ImageClipboardMulti");
                case JalrotorLogbookEvent.LogbookEventCheckin:
                    return ImageResourceHelper.GetImageSource("ImageArrowDownMulti");
                case JalrotorLogbookEvent.LogbookEventCheckout:
                    return ImageResourceHelper.GetImageSource("ImageArrowUpMulti");
                case JalrotorLogbookEvent.MtoLogbookEventExport:
                    return null;
                case JalrotorLogbookEvent.MtoLogbookEventImport:
                    return null;
                case JalrotorLogbookEvent.LogbookEventSetup:
                    return null;
                case JalrotorLogbookEvent.LogbookEventFavorit:
                    return ImageResourceHelper.GetImageSource("ImageArrowRightMulti");
                case JalrotorLogbookEvent.LogbookEventOpenHelp:
                    return ImageResourceHelper.GetImageSource("ImageHelpMulti");
                case JalrotorLogbookEvent.LogbookEventOpenTask:
                    return ImageResourceHelper.GetImageSource("ImageTaskMulti");
                case JalrotorLogbookEvent.LogbookEventUnlock:
                    return ImageResourceHelper.GetImageSource("ImageUnlock");
                case JalrotorLogbookEvent.LogbookEventOpenRemoteSession:
                    return null;
                // History deletion and addition reuse the plain delete and add icons.
                case JalrotorLogbookEvent.LogbookEventDeleteHistorie:
                    return ImageResourceHelper.GetImageSource("ImageDelete"); 
                case JalrotorLogbookEvent.LogbookEventAddHistorie:
                    return ImageResourceHelper.GetImageSource("ImageAdd"); 
                // All states of the operation lifecycle share the history icon.
                case JalrotorLogbookEvent.LogbookEventOperationPendingToReceive:
                case JalrotorLogbookEvent.LogbookEventOperationCompleted:
                case JalrotorLogbookEvent.LogbookEventOperationStart:
                case JalrotorLogbookEvent.LogbookEventOperationPending:
                    return ImageResourceHelper.GetImageSource("ImageHistorieMulti");
                case JalrotorLogbookEvent.LogbookEventOpenWarning:
                    return ImageResourceHelper.GetImageSource("ImageWarning");
                case JalrotorLogbookEvent.LogbookEventMailNotification:
                    return ImageResourceHelper.GetImageSource("ImageContainerItemTypeMail");
                default:
                    return null;
            }
        }
    }
}
