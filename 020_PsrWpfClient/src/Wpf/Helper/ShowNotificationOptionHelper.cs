using System;
using PsrClientLayer.Enums;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;

namespace PsrWpfClient.Wpf.Helper
{
    /// <summary>
    /// Returns if we should show notification on certain action
    /// </summary>
    public class ShowNotificationOptionHelper
    {
        public ShowNotificationOptionHelper() { }

        /// <summary>
        /// Determines if we should display notification on an action
        /// </summary>
        /// <param name="sessionId">The session whose options are read</param>
        /// <param name="action">The action that triggered this notification</param>
        /// <param name="psrActionType">Is the action a server service or a local option</param>
        /// <returns>If we should show notification</returns>
        public bool ShouldShowNotification(SessionId sessionId, PsrAction action, PsrActionType psrActionType)
        {
            try
            {
                string optionName = GetOptionNameForAction(action);
                return OptionEnabled(sessionId, optionName);
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Get option name for action 
        /// </summary>
        /// <param name="action">A PSr action</param>
        /// <returns>An option name</returns>
        private string GetOptionNameForAction(PsrAction action)
        {
            // Option names must match the stored option keys exactly, spelling included; renaming
            // one here breaks the lookup.
            switch (action)
            {
                case PsrAction.Edit:
                case PsrAction.Move:
                case PsrAction.Duplicate:
                case PsrAction.Delete:
                case PsrAction.Destroy:
                case PsrAction.ProtectPassword:
                case PsrAction.ChangeUserType:
                case PsrAction.RightInherit:
                case PsrAction.ToggleFavorite:
                case PsrAction.Reactivate:
                case PsrAction.Link:
                    return "ShowNotificationModify";
                case PsrAction.DocumentUpload:
                case PsrAction.DocumentDownload:
                    return "ShowNotifiationDocumentTransfer";
                case PsrAction.Import:
                case PsrAction.AdImport:
                    return "ShowNotificationImport";
                case PsrAction.Export:
                case PsrAction.OfflineViewerExport:
                    return "ShowNotificationExport";
                case PsrAction.AdSync:
                case PsrAction.OfflineSync:
                case PsrAction.V7Sync:
                    return "ShowNotificationSync";
                case PsrAction.AdSummary:
                    return "ShowNotificationSummary";
                case PsrAction.ExternalLinkOpenData:
                case PsrAction.CreateExternalLink:
                    return "ShowNotificationExternalLink";
                case PsrAction.CreateReport:
                    return "ShowNotificationCreateReport";
                case PsrAction.RunDiscoveryService:
                    return "ShowNotificationDiscoveryService";
                case PsrAction.DownloadFavIcon:
                    return "ShowNotificationDownloadFavIcon";
                case PsrAction.CopyToClipboard:
                    return "ShowNotificationCopyToClipboard";
                case PsrAction.CheckCredentials:
                    return "ShowNotificationCheckCredentials";
                case PsrAction.Print:
                    return "ShowNotificationPrint";
                case PsrAction.ShowNotification:
                    return "ShownNotificationNotification";
                case PsrAction.Minimize:
                    return "ShowNotificationMinimize";
                case PsrAction.AutomaticLogin:
                    return "ShowNotificationAutomaticLogin";
                default:
                    // A newly added action with no case lands here and, through the caller's
                    // catch, always notifies.
                    throw new ArgumentOutOfRangeException(nameof(action), action, null);
            }
        }

        /// <summary>
        /// Checks if an option is true or false
        /// </summary>
        /// <param name="optionName">The option name</param>
        /// <returns>True if true and false otherwise</returns>
        private bool OptionEnabled(SessionId sessionId, string optionName)
        {
            return OptionHelper.GetInstance(sessionId).GetBoolOption(optionName);
        }
    }
}
