/*
 * Holds the trigger alert notifications for a single data object shown in a footer. The caller
 * sets the object with ChangeData, which also toggles footer visibility. It then fetches alerts
 * with LoadNotifications, stores them in UnfilteredNotifications and calls FilterNotifications to
 * fill the bound Notifications collection. LoadNotifications does not assign
 * UnfilteredNotifications itself, so that step belongs to the caller and must come before
 * filtering. ChangeReadState sends the selected alert's read flag to the server and publishes an
 * edit event.
 */
using AlleRo;
using PsrClientLayer.Base;
using PsrClientLayer.Handler;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Models
{
    public class DataFooterNotificationModel : PsrModelBase
    {
        private readonly TriggerHandler _triggerHandler;
        private QuaveVia.PsrService.JalrotorData _data;
        private bool _isFooterVisible;
        private JalrotorNotifyTriggerAlert _selectedNotificationEntry;
        private bool _isLoading;

        public DataFooterNotificationModel()
        {
            // The trigger handler is taken once from the session for SessionId and kept in a
            // readonly field.
            _triggerHandler = HandlerManager.GetSession(SessionId).TriggerHandler;
            Notifications = new AddRangeObservableCollection<JalrotorNotifyTriggerAlert>();
        }

        public QuaveVia.PsrService.JalrotorData Data
        {
            get => _data;
            private set
            {
                SetProperty(ref _data, value);
                // The footer is visible exactly when a data object is set; passing null to
                // ChangeData hides it.
                IsFooterVisible = value != null;
            }
        }

        public bool IsFooterVisible
        {
            get => _isFooterVisible;
            private set => SetProperty(ref _isFooterVisible, value);
        }

        public AddRangeObservableCollection<JalrotorNotifyTriggerAlert> Notifications { get; }

        /// <summary>
        /// Contains all notifications loaded for the data object <see cref="Data"/> which are not filtered yet.
        /// </summary>
        public List<JalrotorNotifyTriggerAlert> UnfilteredNotifications { get; set; }

        /// <summary>
        /// Gets or sets the currently selected notification entry.
        /// </summary>
        public JalrotorNotifyTriggerAlert SelectedNotification
        {
            get => _selectedNotificationEntry;
            set => SetProperty(ref _selectedNotificationEntry, value);
        }

        /// <summary>
        /// Gets or sets a flag which indicates whether this view model is currently loading notifications.
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Changes the data object to load the notifications for
        /// </summary>
        public void ChangeData(QuaveVia.PsrService.JalrotorData data)
        {
            Data = data;
        }

        /// <summary>
        /// The selection is cleared before the collection is emptied. Alerts are kept when their
        /// trigger organisation unit is in the list, and a null or empty list keeps all of them.
        /// Example: units {A} with alerts from A, B and A show two alerts and select the first.
        /// With no match, the selection stays null.
        /// </summary>
        public void FilterNotifications(List<Guid> organisationUnitIds)
        {
            SelectedNotification = null;
            Notifications.Clear();

            if (organisationUnitIds != null && organisationUnitIds.Count != 0)
            {
                var filteredNotifications = UnfilteredNotifications
                    .Where(item => organisationUnitIds.Contains(item.TriggerOrganisationUnitId))
                    .ToList();
                Notifications.AddRange(filteredNotifications);
            }
            else
            {
                Notifications.AddRange(UnfilteredNotifications);
            }

            SelectedNotification = Notifications.FirstOrDefault();
        }

        /// <summary>
        /// Sets the flag on the local alert first, then sends only that alert's id to the handler.
        /// </summary>
        public void ChangeReadState(bool newReadState)
        {
            if (SelectedNotification == null)
            {
                return;
            }

            var unreadEntries = new List<Guid>();
            SelectedNotification.Read = newReadState;
            unreadEntries.Add(SelectedNotification.Id);

            if (unreadEntries.Count == 0)
            {
                return;
            }

            _triggerHandler.SetNotifyTriggerAlertsRead(unreadEntries, newReadState);
            // Publishes the edited alert so other subscribers can update; no event is sent when no
            // session aggregator is available.
            CurrentSession.Aggregators?.PublishEditEvent(SessionId, SelectedNotification);
        }

        public List<JalrotorNotifyTriggerAlert> LoadNotifications()
        {
            var notifications = new List<JalrotorNotifyTriggerAlert>();

            if (Data == null)
            {
                return notifications;
            }

            // Queries alerts by the data object's Id, with First set to 100.
            var filter = new ListFilter()
            {
                DataId = Data.Id,
                First = 100
            };

            var loadedNotifications = _triggerHandler.GetTriggerAlerts(filter);
            // A null result from the handler gives an empty list, so callers never receive null.
            if (loadedNotifications != null)
            {
                notifications.AddRange(loadedNotifications);
            }

            return notifications;
        }

        /// <summary>
        /// Nothing to release; the trigger handler belongs to the session and is not disposed here.
        /// </summary>
        protected override void DisposeModel()
        {

        }
    }
}
