using System;
using System.Collections.Generic;
using DraviTro;
using DraviTro.Enums;
using AlleLio.Language;
using PsrClientLayer.Base;
using PsrClientLayer.Utils;

namespace PsrClientLayer.BindingObjects
{
    /// <summary>
    /// Edits one schedule (Interval) for the interval dialog and the system task views. The
    /// per-type properties read and write the current interval when it is of that type.
    /// </summary>
    public class IntervalBinding : PsrBindableBase
    {
        private MtoIntervalBase _interval;

        public IntervalBinding(bool isNewSystemTask) : this(new MtoIntervalHours(DateTime.Now), isNewSystemTask)
        {
        }

        public IntervalBinding(string intervalData, MtoIntervalType intervalType, bool isNewSystemTask)
            : this(MtoIntervalBase.FromIntervalConfiguration(intervalData, intervalType), isNewSystemTask)
        {
        }

        public IntervalBinding(MtoIntervalBase interval, bool isNewSystemTask)
        {
            _interval = interval;
            IsNewSystemTask = isNewSystemTask;
        }

        public bool IsNewSystemTask { get; }

        public MtoIntervalBase Interval => _interval;

        public void ChangeInterval(MtoIntervalBase interval)
        {
            _interval = interval;
            OnPropertyChanged(nameof(Interval));
            Changed();
        }

        public DateTime BeginDateTime
        {
            get => _interval?.BeginDateTime ?? DateTime.Now;
            set { if (_interval != null) _interval.BeginDateTime = value; Changed(); }
        }

        public DateTime EndDateTime
        {
            get => _interval?.EndDateTime ?? DateTime.MinValue;
            set { if (_interval != null) _interval.EndDateTime = value; Changed(); }
        }

        public bool UseEndDateTime
        {
            get => _interval?.UseEndDateTime ?? false;
            set { if (_interval != null) _interval.UseEndDateTime = value; Changed(); }
        }

        public int MinuteIntervalRepeatMinutes
        {
            get => (_interval as MtoIntervalMinutes)?.RepeatMinutes ?? 1;
            set { if (_interval is MtoIntervalMinutes minutes) minutes.RepeatMinutes = value; Changed(); }
        }

        public int HourIntervalRepeatHours
        {
            get => (_interval as MtoIntervalHours)?.RepeatHours ?? 1;
            set { if (_interval is MtoIntervalHours hours) hours.RepeatHours = value; Changed(); }
        }

        public int DayIntervalRepeatDays
        {
            get => (_interval as MtoIntervalDays)?.RepeatDays ?? 1;
            set { if (_interval is MtoIntervalDays days) days.RepeatDays = value; Changed(); }
        }

        public int WeekIntervalRepeatWeeks
        {
            get => (_interval as MtoIntervalWeeks)?.RepeatWeeks ?? 1;
            set { if (_interval is MtoIntervalWeeks weeks) weeks.RepeatWeeks = value; Changed(); }
        }

        public List<JalrotorWeekDay> SelectedWeekIntervalRepeatDays
        {
            get => (_interval as MtoIntervalWeeks)?.RepeatWeekDays;
            set { if (_interval is MtoIntervalWeeks weeks) weeks.RepeatWeekDays = value; Changed(); }
        }

        public MtoMonthRepeatMode MonthRepeatMode
        {
            get => (_interval as MtoIntervalMonths)?.RepeatMode ?? MtoMonthRepeatMode.MonthDate;
            set { if (_interval is MtoIntervalMonths months) months.RepeatMode = value; Changed(); }
        }

        public List<JalrotorDay> SelectedMonthIntervalRepeatDays
        {
            get => (_interval as MtoIntervalMonths)?.RepeatDays;
            set { if (_interval is MtoIntervalMonths months) months.RepeatDays = value; Changed(); }
        }

        public List<JalrotorMonthWeek> SelectedMonthIntervalRepeatMonthWeeks
        {
            get => (_interval as MtoIntervalMonths)?.RepeatMonthWeeks;
            set { if (_interval is MtoIntervalMonths months) months.RepeatMonthWeeks = value; Changed(); }
        }

        public List<JalrotorMonth> SelectedMonthIntervalRepeatMonths
        {
            get => (_interval as MtoIntervalMonths)?.RepeatMonths;
            set { if (_interval is MtoIntervalMonths months) months.RepeatMonths = value; Changed(); }
        }

        public List<JalrotorWeekDay> SelectedMonthIntervalRepeatWeekDays
        {
            get => (_interval as MtoIntervalMonths)?.RepeatWeekDays;
            set { if (_interval is MtoIntervalMonths months) months.RepeatWeekDays = value; Changed(); }
        }

        public string IntervalDescription => GetDescription();

        private void Changed([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(propertyName);
            OnPropertyChanged(nameof(IntervalDescription));
        }

        /// <summary>
        /// A schedule needs positive steps, and for weeks and months at least one day to run on.
        /// </summary>
        public bool IsValidConfiguration()
        {
            switch (_interval)
            {
                case MtoIntervalMinutes minutes:
                    return minutes.RepeatMinutes > 0;
                case MtoIntervalHours hours:
                    return hours.RepeatHours > 0;
                case MtoIntervalDays days:
                    return days.RepeatDays > 0;
                case MtoIntervalWeeks weeks:
                    return weeks.RepeatWeeks > 0 && weeks.RepeatWeekDays?.Count > 0;
                case MtoIntervalMonths months:
                    return months.RepeatMonths?.Count > 0 && (months.RepeatMode == MtoMonthRepeatMode.MonthDate
                        ? months.RepeatDays?.Count > 0
                        : months.RepeatMonthWeeks?.Count > 0 && months.RepeatWeekDays?.Count > 0);
                case MtoIntervalOneTime _:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The readable text of the schedule, with its start time and, if used, its end.
        /// </summary>
        public string GetDescription()
        {
            if (!IsValidConfiguration()) return IntervalDescriptionResource.InvalidConfiguration;

            var begin = _interval.BeginDateTime;
            var time = begin.ToString(IntervalDescriptionResource.TimeFormat);
            string description;
            switch (_interval)
            {
                case MtoIntervalMinutes minutes:
                    description = minutes.RepeatMinutes == 1
                        ? string.Format(IntervalDescriptionResource.MinutelyIntervalDescLongMinOne, time, begin)
                        : string.Format(IntervalDescriptionResource.MinutelyIntervalDescLongMinMany, minutes.RepeatMinutes, time, begin);
                    break;
                case MtoIntervalHours hours:
                    description = hours.RepeatHours == 1
                        ? string.Format(IntervalDescriptionResource.HourlyIntervalDescLongHourOne, time, begin)
                        : string.Format(IntervalDescriptionResource.HourlyIntervalDescLongHourMany, hours.RepeatHours, time, begin);
                    break;
                case MtoIntervalDays days:
                    description = days.RepeatDays == 1
                        ? string.Format(IntervalDescriptionResource.DailyIntervalDescLongDayOne, time, begin)
                        : string.Format(IntervalDescriptionResource.DailyIntervalDescLongDayMany, days.RepeatDays, time, begin);
                    break;
                case MtoIntervalWeeks weeks:
                    var weekDays = IntervalDescHelper.IntervalWeekDaysToShortString(weeks.RepeatWeekDays);
                    description = weeks.RepeatWeeks == 1
                        ? string.Format(IntervalDescriptionResource.WeeklyIntervalDescLongWeekOne, weekDays, time, begin)
                        : string.Format(IntervalDescriptionResource.WeeklyIntervalDescLongWeekMany, weeks.RepeatWeeks, weekDays, time, begin);
                    break;
                case MtoIntervalMonths months:
                    var monthNames = IntervalDescHelper.IntervalMonthsToString(months.RepeatMonths);
                    if (months.RepeatMode == MtoMonthRepeatMode.MonthDate)
                    {
                        var monthDays = IntervalDescHelper.IntervalDaysToString(months.RepeatDays);
                        description = string.Format(months.RepeatDays.Count == 1
                            ? IntervalDescriptionResource.MonthlyIntervalDescLongMonthDaySingular
                            : IntervalDescriptionResource.MonthlyIntervalDescLongMonthDayPlural, monthDays, monthNames, time, begin);
                    }
                    else
                    {
                        description = string.Format(IntervalDescriptionResource.MonthlyIntervalDescLongMonthAt,
                            IntervalDescHelper.IntervalWeeksToString(months.RepeatMonthWeeks),
                            IntervalDescHelper.IntervalWeekDaysToShortString(months.RepeatWeekDays), monthNames, time, begin);
                    }
                    break;
                default:
                    description = string.Format(IntervalDescriptionResource.OneTimeIntervalDescLong, begin.ToShortDateString(), time, begin);
                    break;
            }

            if (_interval.UseEndDateTime)
            {
                description += " " + string.Format(IntervalDescriptionResource.IntervalDescLongEndingAt, _interval.EndDateTime.ToShortDateString(), _interval.EndDateTime.ToString(IntervalDescriptionResource.TimeFormat));
            }

            return description;
        }
    }
}
