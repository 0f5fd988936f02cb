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
                // These actions always notify and never consult a user option.
                if (action == PsrAction.KeysReady
                 || action == PsrAction.AddFileStart)
                {
                    return true;
                }

                // Ending a file add never notifies.
                if (action == PsrAction.AddFileStop)
                {
                    return false;
                }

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
                case PsrAction.CreateEntryStart:
                case PsrAction.CreateEntryReady:
                case PsrAction.UpdateEntryStart:
                case PsrAction.UpdateEntryReady:
                case PsrAction.UpdateConnectionStart:
                case PsrAction.UpdateConnectionReady:
                case PsrAction.DeleteEntryStart:
                case PsrAction.DeleteEntryReady:
                case PsrAction.DeleteConnectionStart:
                case PsrAction.DeleteConnectionReady:
                case PsrAction.MoveEntryStart:
                    return "ShowNotificationModify";
                case PsrAction.DocumentTransferReady:
                case PsrAction.DocumentTransferStart:
                    return "ShowNotifiationDocumentTransfer";
                case PsrAction.ImportStart:
                case PsrAction.ImportReady:
                    return "ShowNotificationImport";
                case PsrAction.ExportStart:
                case PsrAction.ExportReady:
                    return "ShowNotificationExport";
                case PsrAction.SyncStart:
                case PsrAction.SyncReady:
                case PsrAction.UpdateUsbDeviceStart:
                    return "ShowNotificationSync";
                case PsrAction.Summary:
                    return "ShowNotificationSummary";
                case PsrAction.OpenExternalLinkStart:
                case PsrAction.OpenExternalLinkReady:
                    return "ShowNotificationExternalLink";
                case PsrAction.ReportServiceStart:
                    return "ShowNotificationCreateReport";
                case PsrAction.ProcessOpenDiscoveryStart:
                    return "ShowNotificationDiscoveryService";
                case PsrAction.DownloadFavIconStart:
                    return "ShowNotificationDownloadFavIcon";
                case PsrAction.CopyToClipboardStart:
                    return "ShowNotificationCopyToClipboard";
                case PsrAction.CheckCredentialsStart:
                    return "ShowNotificationCheckCredentials";
                case PsrAction.PrintStart:
                    return "ShowNotificationPrint";
                case PsrAction.ShowNotification:
                    return "ShownNotificationNotification";
                case PsrAction.MinimizeToTray:
                    return "ShowNotificationMinimize";
                case PsrAction.AutomaticLoginStart:
                    return "ShowNotificationAutomaticLogin";
                case PsrAction.AddFileStart:
                // These actions return early in ShouldShowNotification and so never reach this
                // null.
                case PsrAction.AddFileStop:
                case PsrAction.KeysReady:
                    return null;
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
