/*
 * Lets a dialog choose one of six recurrence kinds for an IntervalBinding: minutes, hours, days,
 * weeks, months or one-time. It keeps one cached interval object per kind. InitializeIntervals
 * builds that cache from the binding, and it runs both from the constructor and at the end of
 * LoadFromInterval. When the view changes SelectedIntervalTypeIndex and fires
 * IntervalTypeChangedCommand, the cached object for the new index is put into the binding and the
 * previous begin, end and use-end settings are copied onto it. A flag set by LoadFromInterval
 * makes the first type-change call after loading do nothing, so a loaded interval is not replaced
 * by a cached one.
 */
namespace PsrWpfClient.ViewModel.Common
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using DevExpress.Mvvm;
    using DraviTro;
    using DraviTro.Enums;
    using PsrClientLayer.BindingObjects;
    using AlleLio.Language;
    using BridaTix.Dialogs;
    using PsrWpfClient.ViewModel.Base;

    public class IntervalConfigurationViewModel : PsrViewModelBase, IDialogButtons
    {
        /// <summary>
        /// Set only by LoadFromInterval and cleared there. If IntervalTypeChanged sees it set, it
        /// clears it and returns without swapping anything.
        /// </summary>
        private bool _initialLoadingFromExisting;

        /// <summary>
        /// One cached interval per kind. IntervalTypeChanged picks one by
        /// SelectedIntervalTypeIndex, from 0 for minutes to 5 for one-time, in the order these
        /// fields are declared.
        /// </summary>
        private MtoIntervalMinutes _intervallMinutes;
        private MtoIntervalHours _intervallHours;
        private MtoIntervalDays _intervallDays;
        private MtoIntervalWeeks _intervallWeeks;
        private MtoIntervalMonths _intervallMonths;
        private MtoIntervalOneTime _intervallOneTime;
        /// <summary>
        /// Uses the same 0 to 5 mapping in LoadFromInterval and IntervalTypeChanged. An index
        /// outside that range swaps nothing, and IntervalTypeChanged then only writes the current
        /// interval's own dates back onto it.
        /// </summary>
        private int _selectedIntervalTypeIndex;
        private IntervalBinding _interval;
        private DelegateCommand _intervalTypeChangedCommand;
        private DelegateCommand<int> _selectedMonthModeChangedCommand;

        /// <summary>
        /// Interval must be assigned before InitializeIntervals, because InitializeIntervals reads
        /// Interval.BeginDateTime. When showButtons is false, DialogButtons stays null.
        /// </summary>
        public IntervalConfigurationViewModel(Action confirmAction = null, Action cancelAction = null, bool showButtons = true, bool isNewSystemTask = false)
        {
            this.Interval = new IntervalBinding(isNewSystemTask);

            if (showButtons)
            {
                // Apply uses IsValidConfiguration as its can-execute check. The true argument lets
                // WPF's CommandManager requery it, so Apply enables itself as edits make the
                // binding valid. Cancel has no check and is always enabled.
                this.DialogButtons = new ObservableCollection<DialogButton>
                {
                    new DialogButton(FilterWindowViewResource.Apply, new DelegateCommand(confirmAction, this.IsValidConfiguration, true), null),
                    new DialogButton(FilterWindowViewResource.Cancel, new DelegateCommand(cancelAction, false), null)
                };
            }

            this.InitializeIntervals();
        }

        /// <summary>
        /// Reports false while no binding is set; otherwise it passes on the binding's own validity
        /// check.
        /// </summary>
        private bool IsValidConfiguration() => this.Interval != null && this.Interval.IsValidConfiguration();

        private void InitializeIntervals()
        {
            // Every kind first gets a fresh interval starting at the binding's begin time, so any
            // kind can be selected later.
            this._intervallMinutes = new MtoIntervalMinutes(this.Interval.BeginDateTime);
            this._intervallHours = new MtoIntervalHours(this.Interval.BeginDateTime);
            this._intervallDays = new MtoIntervalDays(this.Interval.BeginDateTime);
            this._intervallWeeks = new MtoIntervalWeeks(this.Interval.BeginDateTime);
            this._intervallMonths = new MtoIntervalMonths(this.Interval.BeginDateTime);
            this._intervallOneTime = new MtoIntervalOneTime(this.Interval.BeginDateTime);

            // Replaces only the slot that matches the binding's current type with the binding's
            // own interval object, so picking that type again returns the same instance.
            switch (this.Interval.Interval.IntervalType)
            {
                case MtoIntervalType.Minutes:
                    this._intervallMinutes = this.Interval.Interval as MtoIntervalMinutes;
                    break;
                case MtoIntervalType.Hours:
                    this._intervallHours = this.Interval.Interval as MtoIntervalHours;
                    break;
                case MtoIntervalType.Days:
                    this._intervallDays = this.Interval.Interval as MtoIntervalDays;
                    break;
                case MtoIntervalType.Weeks:
                    this._intervallWeeks = this.Interval.Interval as MtoIntervalWeeks;
                    break;
                case MtoIntervalType.Months:
                    this._intervallMonths = this.Interval.Interval as MtoIntervalMonths;
                    break;
                case MtoIntervalType.OneTime:
                    this._intervallOneTime = this.Interval.Interval as MtoIntervalOneTime;
                    break;
            }
        }

        /// <summary>
        /// Order matters: raise the flag, assign the binding, settle the end date, select the index
        /// and install the interval, rebuild the cache, then clear the flag.
        /// </summary>
        public void LoadFromInterval(IntervalBinding loadingInterval)
        {
            // Setting the index below can make the view fire IntervalTypeChangedCommand. This flag
            // makes that call return early, so the loaded interval is not swapped for a cached
            // default. It is cleared at the end, since an unchanged index fires nothing.
            this._initialLoadingFromExisting = true;

            this.Interval = loadingInterval;

            // Falls back to one year from now when there is no interval or its end converts to
            // DateTime.MinValue in UTC. For example, an unset end loaded now becomes the same
            // moment next year.
            this.Interval.EndDateTime = this.Interval.Interval != null && this.Interval.Interval.EndDateTime.ToUniversalTime() != DateTime.MinValue ? this.Interval.Interval.EndDateTime : DateTime.Now.AddYears(1);

            // Matches on the runtime type. Each case sets the index, installs the result of that
            // type's Copy, and copies its repeat settings into the binding's editable properties.
            // A type with no case leaves the index and interval as they were.
            switch (loadingInterval.Interval)
            {
                case MtoIntervalMinutes minutes:
                    this.SelectedIntervalTypeIndex = 0;
                    this.Interval.ChangeInterval(MtoIntervalMinutes.Copy(minutes));
                    this.Interval.MinuteIntervalRepeatMinutes = minutes.RepeatMinutes;
                    break;

                case MtoIntervalHours hours:
                    this.SelectedIntervalTypeIndex = 1;
                    this.Interval.ChangeInterval(MtoIntervalHours.Copy(hours));
                    this.Interval.HourIntervalRepeatHours = hours.RepeatHours;
                    break;

                case MtoIntervalDays days:
                    this.SelectedIntervalTypeIndex = 2;
                    this.Interval.ChangeInterval(MtoIntervalDays.Copy(days));
                    this.Interval.DayIntervalRepeatDays = days.RepeatDays;
                    break;

                case MtoIntervalWeeks weeks:
                    this.SelectedIntervalTypeIndex = 3;
                    this.Interval.ChangeInterval(MtoIntervalWeeks.Copy(weeks));
                    this.Interval.WeekIntervalRepeatWeeks = weeks.RepeatWeeks;
                    this.Interval.SelectedWeekIntervalRepeatDays = weeks.RepeatWeekDays;
                    break;

                case MtoIntervalMonths months:
                    this.SelectedIntervalTypeIndex = 4;
                    this.Interval.ChangeInterval(MtoIntervalMonths.Copy(months));
                    this.Interval.MonthRepeatMode = months.RepeatMode;
                    this.Interval.SelectedMonthIntervalRepeatDays = months.RepeatDays;
                    this.Interval.SelectedMonthIntervalRepeatMonthWeeks = months.RepeatMonthWeeks;
                    this.Interval.SelectedMonthIntervalRepeatMonths = months.RepeatMonths;
                    this.Interval.SelectedMonthIntervalRepeatWeekDays = months.RepeatWeekDays;
                    break;

                case MtoIntervalOneTime oneTime:
                    this.SelectedIntervalTypeIndex = 5;
                    this.Interval.ChangeInterval(MtoIntervalOneTime.Copy(oneTime));
                    break;
            }

            // Runs after the switch so the cache slot for the loaded kind points at the interval
            // now inside the binding. The other slots get fresh objects at the loaded begin time.
            this.InitializeIntervals();
            this._initialLoadingFromExisting = false;
        }

        public int SelectedIntervalTypeIndex
        {
            get => this._selectedIntervalTypeIndex;

            set
            {
                // Assigning the current value raises no notification, so the view has no index
                // change to react to.
                if (value == this._selectedIntervalTypeIndex)
                {
                    return;
                }

                this._selectedIntervalTypeIndex = value;

                this.RaisePropertyChanged(() => this.SelectedIntervalTypeIndex);
            }
        }

        /// <summary>
        /// Notifies on every assignment, even when the same reference is set again.
        /// </summary>
        public IntervalBinding Interval
        {
            get => this._interval;
            set 
            {
                this._interval = value;
                this.RaisePropertyChanged(() => this.Interval);
            }
        }

        public bool? DialogResult { get; set; }

        /// <summary>
        /// Created lazily on first read. It has no can-execute check, and false keeps it out of
        /// CommandManager requerying.
        /// </summary>
        public DelegateCommand IntervalTypeChangedCommand => this._intervalTypeChangedCommand ?? (this._intervalTypeChangedCommand = new DelegateCommand(this.IntervalTypeChanged, false));

        public DelegateCommand<int> SelectedMonthModeChangedCommand => this._selectedMonthModeChangedCommand ?? (this._selectedMonthModeChangedCommand = new DelegateCommand<int>(this.SelectedMonthModeChanged, false));

        private void IntervalTypeChanged()
        {
            if (this._initialLoadingFromExisting)
            {
                this._initialLoadingFromExisting = false;
                return;
            }

            // These are captured before the swap because afterwards Interval.Interval refers to
            // the newly selected cached object. A missing or MinValue end becomes now plus one
            // year, as in LoadFromInterval.
            var beginDateTime = this.Interval.Interval?.BeginDateTime ?? DateTime.Now;
            var endDateTime = this.Interval.Interval != null && this.Interval.Interval.EndDateTime.ToUniversalTime() != DateTime.MinValue ? this.Interval.Interval.EndDateTime : DateTime.Now.AddYears(1);
            var useEndDateTime = this.Interval.Interval != null && this.Interval.Interval.UseEndDateTime;

            if (this.Interval == null)
            {
                return;
            }

            // Installs the cached object for the chosen kind. Switching back to an earlier kind
            // reuses the same instance rather than creating a new one.
            switch (this.SelectedIntervalTypeIndex)
            {
                case 0:
                    this.Interval.ChangeInterval(this._intervallMinutes);
                    break;
                case 1:
                    this.Interval.ChangeInterval(this._intervallHours);
                    break;
                case 2:
                    this.Interval.ChangeInterval(this._intervallDays);
                    break;
                case 3:
                    this.Interval.ChangeInterval(this._intervallWeeks);
                    break;
                case 4:
                    this.Interval.ChangeInterval(this._intervallMonths);
                    break;
                case 5:
                    this.Interval.ChangeInterval(this._intervallOneTime);
                    break;
            }

            // Throws when the selected cache slot was null, so the dates below are never written
            // to a missing interval.
            if (this.Interval?.Interval == null)
            {
                throw new Exception("Interval could not be created!");
            }

            // Carries the previous begin, end and use-end flag over to the new kind. For example,
            // switching from days to weeks keeps the same start time.
            this.Interval.Interval.BeginDateTime = beginDateTime;
            this.Interval.Interval.UseEndDateTime = useEndDateTime;
            this.Interval.Interval.EndDateTime = endDateTime;

            // Raises a notification on the nested path so bindings to Interval.Interval pick up
            // the swapped object.
            this.RaisePropertyChanged(() => this.Interval.Interval);
        }

        /// <summary>
        /// Does nothing unless the current interval is a monthly one. A param of 0 selects
        /// MonthDate and any other value selects MonthWeekday.
        /// </summary>
        private void SelectedMonthModeChanged(int param)
        {
            if (this.Interval?.Interval is not MtoIntervalMonths months)
            {
                return;
            }

            this.Interval.MonthRepeatMode = param == 0 ? MtoMonthRepeatMode.MonthDate : MtoMonthRepeatMode.MonthWeekday;
        }

        /// <summary>
        /// Holds Apply and Cancel, or is null when the constructor was called with showButtons
        /// false.
        /// </summary>
        public ObservableCollection<DialogButton> DialogButtons { get; }

        /// <summary>
        /// Holds nothing that needs releasing.
        /// </summary>
        public override void Dispose()
        {
        }
    }
}
