/*
 * Binding wrapper around a system task, with collections for report query configs and Active
 * Directory profiles, and a lazily built interval binding and description. The constructor and
 * ChangeSystemTask both reject null and make sure DataTags is never null. ChangeSystemTask clears
 * the cached interval and description, so both are rebuilt from the new task on the next read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using AlleRo;
using PsrClientLayer.Base;
using QuaveVia.PsrService;

namespace PsrClientLayer.BindingObjects
{
    public class SystemTaskBindingObject : PsrBindableBase, IDisposable
    {
        public SystemTaskBindingObject(SystemTaskBase systemTask)
        {
            if (systemTask == null)
            {
                throw new ArgumentNullException("systemTask");
            }
            ReportQueryConfigs = new AddRangeObservableCollection<JalrotorReportQueryConfig>();
            ActiveDirectoryProfiles = new ObservableCollection<KeyValuePair<Guid, string>>();
            SystemTask = systemTask;

            if (SystemTask.DataTags == null)
            {
                SystemTask.DataTags = new List<JalrotorDataTag>();
            }
        }

        private SystemTaskBase _systemTaskBase;
        public SystemTaskBase SystemTask
        {
            get { return _systemTaskBase; }
            private set { SetProperty(ref _systemTaskBase, value); }
        }

        public AddRangeObservableCollection<JalrotorReportQueryConfig> ReportQueryConfigs { get; private set; }

        public ObservableCollection<KeyValuePair<Guid, string>> ActiveDirectoryProfiles { get; private set; }

        private IntervalBinding _interval;

        /// <summary>
        /// Built on first read and cached. While the task has no interval data it stays null and is
        /// tried again on each read.
        /// </summary>
        public IntervalBinding Interval
        {
            get
            {
                if(_interval != null)
                {
                    return _interval;
                }
                // Requires the task to be a JalrotorSystemTask, otherwise the cast throws.
                // MaxRunCount of 0 is passed on as the third argument.
                if (((JalrotorSystemTask)SystemTask)?.IntervalData != null)
                {
                    _interval = new IntervalBinding(((JalrotorSystemTask)SystemTask)?.IntervalData, ((JalrotorSystemTask)SystemTask).IntervalType, ((JalrotorSystemTask)SystemTask).MaxRunCount == 0);
                }
                return _interval;
            }
        }

        private string _intervalDescription;
        public string IntervalDescription
        {
            get
            {
                // Cached via ??. While Interval is null, the description stays null and is
                // recomputed on every read.
                return _intervalDescription ?? (_intervalDescription = Interval?.GetDescription());
            }
        }

        public void ChangeSystemTask(SystemTaskBase systemTask)
        {
            if (systemTask == null)
            {
                throw new ArgumentNullException("systemTask");
            }
            SystemTask = systemTask;
            if (SystemTask.DataTags == null)
            {
                SystemTask.DataTags = new List<JalrotorDataTag>();
            }
            // Clearing these caches is required, or Interval and IntervalDescription would go on
            // describing the previous task.
            _interval = null;
            _intervalDescription = null;
        }

        public void Dispose()
        {
        }
    }
}
