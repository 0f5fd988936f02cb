using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.BindingObjects;
using PsrClientLayer.Enums;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Singletons;
using PsrClientLayer.Utils;
using PsrClientLib;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.AdditionalObjects;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Turns license usage data and server messages into one MessageBinding for the toolbar. Each
    /// check assigns MessageBinding and returns, so only the first matching condition is shown.
    /// </summary>
    public class ServerMessageModel : PsrModelBase
    {
        /// <summary>
        /// Both handlers subscribe on the session connection for the lifetime of the model, and
        /// nothing here unsubscribes them.
        /// </summary>
        public ServerMessageModel() : base()
        {
            ((ClientConnectionBase)Session.Connection).LicenseUsageInfoEvent += OnLicenseUsageInfoReceived;
            ((ClientConnectionBase)Session.Connection).OnServerMessageEvent += OnServerMessage;
        }

        private void OnLicenseUsageInfoReceived(object sender, LicenseUsageInfo licenseUsageInfo)
        {
            _licenseUsageInfo = licenseUsageInfo;
            AnalyzeLicenseUsage();
        }

        #region Constants

        private const double WARN_LICENSE_DAYS = 30;
        private const double WARN_LICENSE_DAYS_10 = 10;

        #endregion

        #region Public Properties
        public PsrClientLayer.BindingObjects.MessageBinding MessageBinding
        {
            get => _messageBinding;
            set => SetProperty(ref _messageBinding, value, nameof(MessageBinding));
        }
        #endregion

        #region private helper functions
        /// <summary>
        /// Resolves each repaired item's container from the error info and groups the items by
        /// container, one log line per container. An item whose container is not found gets a null
        /// Container and is logged as "Unknown Container".
        /// </summary>
        private string GetServerLogForRepairedContainers(List<JalrotorContainerItem> repairedContainerItems, CorruptedPasswordErrorInfo info)
        {
            foreach (var repairedContainerItem in repairedContainerItems)
            {
                // This overwrites Container on the passed items, so the caller's list is changed.
                repairedContainerItem.Container = info.CorruptedContainers.FirstOrDefault(x => x.Id == repairedContainerItem.ContainerId);
            }

            var groups = repairedContainerItems.GroupBy(x => x.Container, FunctionEqualityComparerFactory.Create<JalrotorContainer>());

            var stringBuilding = new StringBuilder();
            foreach (var group in groups)
            {
                var container = group.Key;
                var containerItems = group.ToList();
                var arrayIdsString = "{" + string.Join(",", containerItems.Select(x => x.Id)) + "}";
                stringBuilding.AppendLine($"Repaired Items of Container: {container?.DataName() ?? "Unknown Container"} - Repaired Item Ids: {arrayIdsString}");
            }

            return stringBuilding.ToString();
        }

        /// <summary>
        /// Only the "MessageDatabaseHasError" message is handled. Every exception, including one
        /// from starting the task, is swallowed.
        /// </summary>
        private void OnServerMessage(object sender, ServerMessage message)
        {
            try
            {
                // password database has data errors
                if (message.Message == "MessageDatabaseHasError")
                {
                    // Repairs each corrupted item by reading its legitimate data rights and saving
                    // them again through a new right handler.
                    RunProgressTask(LanguageHelper.GetStringResourceByName("MessageDatabaseHasErrorTask", typeof(ServerMessageResource), "MessageDatabaseHasErrorTask"), PsrAction.RepairCorruptedData, PsrActionType.Password, (task) =>
                    {
                        var repairableContainerItems = Session.DataHandler.GetErrorInfoCorruptedPasswordsForCurrendUser();
                        var containerItems = repairableContainerItems.RepairableContainerItems.Select(rci => rci.RepairableItem);
                        // the repaired container items will be added here   
                        var repairedContainerItems = new List<JalrotorContainerItem>();

                        // Foreach runs sequentially. Repaired items are added
                        // to a plain List, which would not be safe under parallel runs.
                        task.Foreach(containerItems, (containerItem, handle) =>
                        {
                            try
                            {
                                // if container item is sealed -> no logic can be called -> so skip it
                                if (containerItem.IsSealed(SessionId))
                                {
                                    // A sealed item is skipped without being counted as repaired.
                                    return;
                                }

                                // get all data rights and copy them
                                var rights = PsrClientLayer.Handler.HandlerManager.GetSession(SessionId).RightHandler.GetLegitimateDataRights(containerItem.Id, false, true).ToList();

                                // create a right handler and set all data rights again
                                var handler = new GenericRightHandler(SessionId, containerItem);
                                // IncludeDataRightKey is set so that the rights are saved again
                                // together with their keys.
                                var rightBindings = rights.Select(f => new DataRightBinding(f) { IncludeDataRightKey = true });
                                handler.ChangesFromDataRightBindings(rightBindings.ToList());
                                // overwrite the exist right and update / save the new data rights
                                handler.SaveRights(null);

                                // Reached only when SaveRights did not throw, so the log lists
                                // only successful repairs.
                                repairedContainerItems.Add(containerItem);
                            }
                            catch (Exception)
                            {
                                // ignore failed repairs
                            }

                        }, new ProgressLoopBehaviour<JalrotorContainerItem>
                        {
                            DataProgressInfoSelector = item => item.DataName()
                        });

                        // The log entry is written even when nothing was repaired, in which case
                        // the string is empty.
                        var logString = GetServerLogForRepairedContainers(repairedContainerItems, repairableContainerItems);

                        try
                        {
                            HandlerManager.GetSession(SessionId).LogbookHandler.WriteServerLogEntry(logString, EscalationLevels.WarningMessage, PsrTraceCategories.Database);
                        }
                        catch (Exception ) 
                        { 
                            //ignore
                        }

                        // If still data base is corrupted, that means the user is an active database admin and there is a corruption,
                        // then show the message with the 'fix' option in the toolbar.
                        if (repairableContainerItems.HasError && Session.OptionHandler.IsDatabaseAdminById(CurrentSession.User.Id))
                        {
                            // Translate the message to show it in the toolbar
                            message.Message = LanguageHelper.GetStringResourceByName(message.Message, typeof(ServerMessageResource), message.Message);
                            // HasError is read from the info fetched before the repair loop, so it
                            // reflects the state before the repair ran.
                            MessageBinding = new MessageBinding(message);
                        }

                    },
                    new ProgressBehaviour { ShowNotificationOnFinish = false });
                }
            }
            catch (Exception )
            {
                // Ignore error
            }
        }

        /// <summary>
        /// Checks run in priority order: the license server prolongation for non-offline licenses,
        /// then license expiry, then maintenance expiry, then user license counts.
        /// </summary>
        private void AnalyzeLicenseUsage()
        {
            if (!_licenseUsageInfo.IsOfflineLicense)
            {
                // dual license case 
                if (_licenseUsageInfo.ExpirationDate != null && _licenseUsageInfo.ExpirationDate != _licenseUsageInfo.LizcenseExpirationDate && _licenseUsageInfo.ExpirationDate > DateTime.UtcNow)
                {
                    // calculate the prolongation -> lifetime offline license - remaining time license server
                    var prolonation = Math.Max(0, _licenseUsageInfo.ExpirationDate?.Subtract(DateTime.UtcNow).TotalDays ?? 0);

                    // if the diffence is equal the offline license lifetime (-1 neded because we want a little tolerance use a smaller value)
                    if (prolonation < _licenseUsageInfo.Lifetime - 1)
                    {
                        // calculate the difference in days from the date until offline license will be expires (from today) in days
                        var dateDifference = (int)(_licenseUsageInfo.ExpirationDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
                        string contentText = "";
                        // Uses calendar days. For example, expiry tomorrow at 01:00 while it is
                        // 23:00 today gives 1, which shows the "tomorrow" text although only 2
                        // hours remain.
                        switch (dateDifference)
                        {
                            // in situation: license expire today show "expires today"
                            case 0:
                                contentText = ServerMessageResource.LicenseServerNotReachableToday;
                                break;
                            // in situation: license server tomorrow show "expires tomorrow"
                            case 1:
                                contentText = ServerMessageResource.LicenseServerNotReachableTomorrow;
                                break;
                            // else show general message with remaining time
                            default:
                                // The general text shows fractional days rounded by the "0."
                                // format, so 4.6 days is shown as 5.
                                contentText = string.Format(ServerMessageResource.LicenseServerNotReachableDays, prolonation.ToString("0."));
                                break;
                        }
                        
                        MessageBinding = new MessageBinding
                        {

                            MessageType = MessageType.Warning,
                            Message = contentText
                        };

                        // Don't do any further license checks
                        return;
                    }
                }
            }

            if (_licenseUsageInfo.LizcenseExpirationDate != null)
            {
                // the remaining time to expiration date (in days)
                var days = Math.Max(0, _licenseUsageInfo.LizcenseExpirationDate?.Subtract(DateTime.UtcNow).TotalDays ?? 0);

                // Below 30 days a message is shown. It is a Warning at 10 days or less and
                // Information above that.
                if (days < WARN_LICENSE_DAYS)
                {
                    // calculate the difference in days from the date until the license expiry date (from today)
                    var dateDifference = (int)(_licenseUsageInfo.LizcenseExpirationDate.Value.Date - DateTime.UtcNow.Date).TotalDays;
                    string contentText = "";
                    switch (dateDifference)
                    {
                        // in situation: license expire today show "expires today"
                        case 0:
                            contentText = ServerMessageResource.LicenseExpiresToday;
                            break;
                        // in situation: license expire tomorrow show "expires tomorrow"
                        case 1:
                            contentText = ServerMessageResource.LicenseExpiresTomorrow;
                            break;
                        // else show general message with remaining time
                        default:
                            contentText = string.Format(ServerMessageResource.LicenseExpiresDays, days.ToString("0."));
                            break;
                    }

                    // Days is clamped to 0 once the expiry has passed, so this replaces any text
                    // chosen by the switch with the expired text.
                    if (days <= 0)
                        contentText = ServerMessageResource.LicenseExpires;

                    MessageBinding = new MessageBinding
                    {

                        MessageType = (days <= WARN_LICENSE_DAYS_10) ? MessageType.Warning : MessageType.Information,
                        Message = contentText
                    };

                    // Don't do any further license checks
                    return;
                }
            }

            // Clamped at 0, so a passed maintenance end shows MaintenanceExpires rather than a
            // negative count.
            var maintenanceDays = Math.Max(0, (_licenseUsageInfo.SoftwareMaintenanceEndDateUtc - DateTime.UtcNow).TotalDays);
            // the remaining time to maintenance expire date (in days)
            if (maintenanceDays < WARN_LICENSE_DAYS)
            {
                string contentText = (maintenanceDays > 0)
                                        ? string.Format(ServerMessageResource.MaintenanceDays, maintenanceDays.ToString("0."))
                                        : ServerMessageResource.MaintenanceExpires;

                MessageBinding = new MessageBinding
                {
                    MessageType = MessageType.Information,                             // i18n language resource                                   
                    Message = contentText
                };

                return;
            }

            // Warns when either the normal user count or the light user count exceeds its license
            // count. Equal counts give no warning.
            if(_licenseUsageInfo.CreatedOuUserCount > _licenseUsageInfo.LicenseCount || _licenseUsageInfo.CreatedOuLightUserCount > _licenseUsageInfo.LicenseLightCount)
            {
                MessageBinding = new MessageBinding
                {
                    MessageType = MessageType.Warning,                                                                  // i18n language resource                                   
                    Message = ServerMessageResource.TooFewUserLicenses
                };

                return;
            }
        }

        #endregion

        #region private members
        private LicenseUsageInfo _licenseUsageInfo;
        private MessageBinding _messageBinding;
        #endregion

    }
}
