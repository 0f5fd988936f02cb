/*
 * Wraps one JalrotorNotifyTriggerAlert for display, copying its fields in the constructor and
 * falling back to placeholder names when data or unit names are missing. Read-state changes go to
 * the session's TriggerHandler and are mirrored on the wrapped alert and in Status. Additional
 * data and trigger info data are loaded on demand through LoadAsync, cached on the alert or in
 * TriggerInfoData, and reloaded only when forced. Static helpers fetch trigger list filters,
 * alerts and unread checks for a given session.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Extensions;
using PsrClientLayer.Handler;
using PsrClientLayer.Utils;
using PrisaRio;
using AlleLio.Language;
using QuaveVia.PsrService;

namespace PsrClientLayer.Models
{
    public class NotificationModel : PsrModelBase
    {
        #region privates

        private bool _infoDataLoaded;
        private bool _status;
        private string _dataImageName;
        private string _dataTypeName;

        #endregion

        public NotificationModel(JalrotorNotifyTriggerAlert notifyTriggerAlert)
        {
            if (notifyTriggerAlert == null)
                throw new ArgumentNullException(nameof(notifyTriggerAlert));
            _infoDataLoaded = false;
            Id = notifyTriggerAlert.Id;
            NotifyTriggerAlert = notifyTriggerAlert;
            DataName = notifyTriggerAlert.DataName;
            DataObjectType = notifyTriggerAlert.DataType;
            TimeStamp = notifyTriggerAlert.TimeStamp;
            Status = notifyTriggerAlert.Read;
            TriggerType = notifyTriggerAlert.TriggerType;
            // The trigger type's enum name is used as the resource key for its display text.
            TriggerTypeText = TriggerType.ToString().GetStringResourceByName(typeof(NotificationsListViewResource));
            TriggerDefaultsId = notifyTriggerAlert.TriggerReason;
            TriggerInfo = notifyTriggerAlert.Info;
            // Uses the extended name of the unit object attached to the alert when present,
            // otherwise the session's cached name for the unit id.
            TriggerOuName = notifyTriggerAlert.TriggerOrganisationUnit?.ExtendedDataName() ?? Session.OrganisationUnitHandler.GetCachedOrganisationUnitName(notifyTriggerAlert.TriggerOrganisationUnitId, null);
            NotifyingObjectId = notifyTriggerAlert.DataId;
            // Null, empty or whitespace names show a placeholder.
            if (string.IsNullOrWhiteSpace(DataName))
                DataName = NotificationsListViewResource.NotificationNoName;
        }
        #region properties

        public Guid Id { get; }
        public NotifyTriggerReasons TriggerDefaultsId { get; }
        public Guid NotifyingObjectId { get; }

        /// <summary>
        /// The image is looked up from DataObjectType on every read, unlike DataImageName, which is
        /// cached.
        /// </summary>
        public System.Windows.Media.ImageSource NotifyingObjectImage => DataObjectType.GetImage();

        public bool NotifyingObjectVisible
        {
            get
            {
                // The notifying object is visible only for a non-null type other than group.
                if (DataObjectType != null)
                    return DataObjectType != JalrotorEntityObjectType.EntityObjectTypeGroup;
                return false;
            }
        }

        public List<JalrotorNotifyTriggerAlertAdditionalData> AdditionalDatas => NotifyTriggerAlert.AdditionalDatas;

        public TriggerInfoData TriggerInfoData { get; private set; }

        public JalrotorNotifyTriggerAlert NotifyTriggerAlert { get; }

        public string DataName { get; }

        public JalrotorEntityObjectType? DataObjectType { get; }

        public DateTime TimeStamp { get; }

        public bool Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged();
            }
        }

        public JalrotorNotifyTriggerType TriggerType { get; }

        public string TriggerTypeText { get; }

        public string TriggerOuName { get; }

        public string TriggerInfo { get; }

        public string DataImageName => _dataImageName ?? (_dataImageName = DataObjectType.GetImageName());

        public string DataTypeName
        {
            get { return _dataTypeName ?? (_dataTypeName = LanguageHelper.GetStringResourceByName(DataObjectType?.ToString(), typeof(NotificationsListViewResource))); }
        }

        public bool? IsWebViewerSystemTask { get; set; }
        #endregion

        #region membership

        /// <summary>
        /// An alert with an empty Id is treated as having no data.
        /// </summary>
        public bool DataAvailable()
        {
            return NotifyTriggerAlert.Id != Guid.Empty;
        }

        public void MarkAsRead()
        {
            // The server is updated first. The wrapped alert and Status change only after that
            // call returns without throwing.
            var session = HandlerManager.GetSession(SessionId);

            session.TriggerHandler.SetNotifyTriggerAlertsRead(new List<Guid> { NotifyTriggerAlert.Id }, true);
            NotifyTriggerAlert.Read = true;
            Status = true;
        }

        #endregion
        #region static methods

        public static ListFilter GetTriggerListFilter(SessionId sessionId, bool defaultFilter = false)
        {
            var session = HandlerManager.GetSession(sessionId);

            return session.ListFilterHandler.GetTriggerListFilter(defaultFilter);
        }

        public static IEnumerable<JalrotorNotifyTriggerAlert> GetTriggerAlerts(SessionId sessionId, ListFilter listFilter)
        {
            var session = HandlerManager.GetSession(sessionId);

            return session.TriggerHandler.GetTriggerAlerts(listFilter);
        }
        #endregion
        #region public methods

        public async void LoadTriggerAlertAdditionalDatas(Action<List<JalrotorNotifyTriggerAlertAdditionalData>> finished, bool forceRefresh = false)
        {
            try
            {
                // Data is fetched only when the alert has none yet or forceRefresh is set;
                // otherwise the cached list is handed to finished straight away.
                if (NotifyTriggerAlert.AdditionalDatas == null | forceRefresh)
                {
                    var additionalDatas = await this.LoadAsync(() => Session.TriggerHandler.GetTriggerAlertAdditionalDatas(Id));

                    // The result is copied into a new list stored on the alert, which
                    // AdditionalDatas then returns.
                    NotifyTriggerAlert.AdditionalDatas = new List<JalrotorNotifyTriggerAlertAdditionalData>(additionalDatas);
                }
                finished?.Invoke(NotifyTriggerAlert.AdditionalDatas);
            }

            catch (Exception ex)
            {
                // Failures are reported, and finished is not called.
                PsrTrace.ReportMessage(null, nameof(LoadTriggerAlertAdditionalDatas) + "->", ex);
            }

        }

        /// <summary>
        /// Shared by every instance, so GetTriggerAlertInfoData calls run one at a time across all
        /// notifications.
        /// </summary>
        public static object LoadNotificationLock = new object();

        public async Task LoadTriggerInfoData(bool forceRefresh = false, Action loadingFinished = null)
        {
            // After one successful load, further calls return at once unless forceRefresh is set.
            if (_infoDataLoaded && !forceRefresh)
                return;
            try
            {
                var infoData = await this.LoadAsync(() =>
                {
                    lock (LoadNotificationLock)
                    {
                        return Session.TriggerHandler.GetTriggerAlertInfoData(NotifyTriggerAlert.Id);
                    }
                });

                TriggerInfoData = infoData;
                loadingFinished?.Invoke();
                // The loaded flag is set after the callback. If the load or the callback throws,
                // the flag stays false and the next call tries again.
                _infoDataLoaded = true;
            }
            catch (Exception ex)
            {
                PsrTrace.ReportMessage(null, "LoadTriggerInfoData", ex);
            }
        }

        public static bool HasTriggerAlertUnread(SessionId sessionId, Guid dataId)
        {
            var session = HandlerManager.GetSession(sessionId);

            return session.TriggerHandler.HasTriggerAlertUnread(dataId);
        }
        #endregion


    }
}
