using PsrClientLayer.Base;
using QuaveVia.PsrService;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PsrClientLayer.Models
{
    /// <summary>
    /// Model for checking for new notifications. 
    /// </summary>
    public sealed class NotificationsCheckModel : PsrModelBase
    {
        /// <summary>
        /// The notifications that are already known.
        /// </summary>
        private readonly HashSet<Guid> _knownNotifications;

        // Filter to select the notifications that should be check for new ones.
        private readonly ListFilter _filter;

        /// <summary>
        /// Instantiates a new model.
        /// </summary>
        public NotificationsCheckModel()
        {
            // The set only grows for the life of the model, so an id is reported as new once at
            // most.
            _knownNotifications = new HashSet<Guid>();

            _filter = new ListFilter()
            {
                FilterGroups = new List<ListFilterGroup>(),
                SaveFilter = false
            };

            // NoFilter covers alerts in every read state, both read and unread.
            var group = new ListFilterGroupTriggerRead()
            {
                TriggerRead = new List<ListFilterObjectTriggerRead>()
                    {
                        new ListFilterObjectTriggerRead()
                        {
                            FilterActive = true,
                            ReadType = ListFilterObjectTriggerReadType.NoFilter
                        }
                    }
            };

            _filter.FilterGroups.Add(group);
        }

        /// <summary>
        /// Checks if any new notification is available.
        /// </summary>
        /// <returns>The number of notifications if a new one was found, otherwise 0.</returns>
        public int CheckNotifications()
        {
            // A missing session or trigger handler counts as no alerts.
            var alert = Session?.TriggerHandler?.GetTriggerAlerts(_filter)?.Select(t => t.Id).ToList();

            if (alert == null || alert.Count == 0)
            {
                return 0;
            }

            var found = false;

            foreach (var id in alert)
            {
                if (!_knownNotifications.Contains(id))
                {
                    found = true;
                    _knownNotifications.Add(id);
                }
            }

            // As soon as one id is new, the total count of all current alerts is returned, not
            // just how many are new; for example 5 alerts with 1 new gives 5, and the next call
            // with the same alerts gives 0.
            return !found ? 0 : alert.Count;
        }
    }
}
