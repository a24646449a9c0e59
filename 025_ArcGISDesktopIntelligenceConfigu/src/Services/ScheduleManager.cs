using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
    /// <summary>
    /// Runs the enabled schedules: each one has a timer that, every RecurrenceRate minutes, hours or days, runs its
    /// conditions (those handed on, else those whose GUIDs the schedule holds) as a Run of each condition.
    /// </summary>
    internal static class ScheduleManager
    {
        private static readonly Dictionary<ScheduleRecord, Timer> _timers = new Dictionary<ScheduleRecord, Timer>();

        internal static void ExecuteSchedule(ScheduleRecord schedule, List<ConditionRecord> conditions)
        {
            if (schedule is null)
                return;
            CancelSchedule(schedule);
            var period = GetPeriod(schedule);
            if (period is null)
                return;
            lock (_timers)
                _timers[schedule] = new Timer(_ => RunConditions(schedule, conditions), null, period.Value, period.Value);
        }

        internal static void CancelSchedule(ScheduleRecord schedule)
        {
            if (schedule is null)
                return;
            lock (_timers)
            {
                if (_timers.Remove(schedule, out var timer))
                    timer.Dispose();
            }
        }

        /// <summary>The time between two runs; null when the rate is no positive number.</summary>
        internal static TimeSpan? GetPeriod(ScheduleRecord schedule)
        {
            if (!double.TryParse(schedule.RecurrenceRate, NumberStyles.Float, CultureInfo.InvariantCulture, out var rate) || rate <= 0)
                return null;
            return schedule.RecurrenceUnit switch
            {
                RecurrenceUnitType.Hours => TimeSpan.FromHours(rate),
                RecurrenceUnitType.Days => TimeSpan.FromDays(rate),
                _ => TimeSpan.FromMinutes(rate)
            };
        }

        private static void RunConditions(ScheduleRecord schedule, List<ConditionRecord> conditions)
        {
            List<ConditionRecord> toRun;
            if (conditions is not null)
                toRun = conditions;
            else
                lock (ConditionService._lockConditionsCollection)
                    toRun = ConditionService.ConditionsCollection.Where(c => schedule.ConditionRecordGuidCollection.Contains(c.GUID)).ToList();
            foreach (var condition in toRun)
                ConditionEvent.Publish(new ConditionEventArgs(condition, ConditionEventType.Run));
        }
    }
}
