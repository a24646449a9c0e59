/*
 * Keeps the project's schedule records in step with the conditions collection and with scheduling.
 * ScheduleCollection is read from the project settings, a listener marks the project dirty on
 * record changes, and new recurrences get unique names. UpdateSchedulesConditionReferences
 * rebuilds each schedule's condition reference list, and condition and enable events either
 * refresh references or start or cancel schedules through ScheduleManager. All collection access
 * is meant to go through _lockScheduleCollection. Monitor locks are re-entrant, so the getter's
 * own lock inside an already locked block does not deadlock.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Intelligence.Configuration.Events;
using ArcGIS.Desktop.Intelligence.Configuration.LocalResources;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Geospatial;
using static ArcGIS.Desktop.Intelligence.Helpers.WPFHelper;
using ArcGIS.Desktop.Intelligence.Models;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Configuration.Services
{
    internal class ScheduleService
    {
        /// <summary>
        /// Internal so other classes can lock on the same object when touching the schedule
        /// collection.
        /// </summary>
        internal static readonly object _lockScheduleCollection = new object();
        private static OcPropertyChangedListener<ScheduleRecord> _listener;
        private static ObservableCollection<ScheduleRecord> _scheduleRecords;

        /// <summary>
        /// Re-reads the project settings on every access and overwrites the cached field. When
        /// there are no settings, each call returns a fresh empty collection, so items added to it
        /// are kept nowhere.
        /// </summary>
        internal static ObservableCollection<ScheduleRecord> ScheduleCollection
        {
            get
            {
                lock (_lockScheduleCollection)
                {
                    _scheduleRecords = ModuleICAP.Instance?.ProjectSettings?.ScheduleCollection ?? new ObservableCollection<ScheduleRecord>();
                    return _scheduleRecords;
                }

            }
        }

        internal static ObservableCollection<ConditionRecord> ConditionsCollection => ConditionService.ConditionsCollection;

        /// <summary>
        /// References are rebuilt before the listener is created, so records are complete when
        /// tracking starts. The handler marks the project dirty for any reported property change.
        /// </summary>
        internal static async Task HookCollection()
        {
            await UpdateSchedulesConditionReferences();

            lock (_lockScheduleCollection)
            {
                _listener = OcPropertyChangedListener.Create(ScheduleCollection, "");
            }
            _listener.PropertyChanged += (sender, args) => Project.Current?.SetDirty(true);
        }

        /// <summary>
        /// Picks the first free name starting from 1. If count 1 is taken, the first loop pass
        /// formats 1 again (post-increment) and leaves nbInstance at 2. The next pass produces 2,
        /// then 3, and so on until a name is unused.
        /// </summary>
        internal static async Task CreateNewRecurrence()
        {
            int nbInstance = 1;
            string recurrenceName = string.Format(AlertsAndConditionsRes.RecurrenceCount, nbInstance);

            lock (_lockScheduleCollection)
            {
                while (ScheduleCollection.Count(p => p.Name == recurrenceName) > 0)
                    recurrenceName = string.Format(AlertsAndConditionsRes.RecurrenceCount, nbInstance++);
            }

            ScheduleRecord schedule = new ScheduleRecord()
            {
                Name = recurrenceName,
                IsEnabled = false,
                IsExpanded = false,
                RecurrenceType = RecurrenceRateType.Rate,
                RecurrenceRate = "1",
                RecurrenceUnit = RecurrenceUnitType.Minutes
            };

            lock (_lockScheduleCollection)
            {
                ScheduleCollection.Add(schedule);
            }
            // The record is added with rate "1" and then set to "5", so it ends up as a
            // five-minute rate. The change is made while the record is already in the collection.
            schedule.RecurrenceRate = "5";
            await UpdateSchedulesConditionReferences();
            // Published after the references are filled, so subscribers see the full condition
            // list on the new record. The condition list argument is null.
            ScheduleEvent.Publish(new ScheduleEventArgs(schedule, ScheduleEventType.RecurrenceCreated, null));
        }

        internal static async Task UpdateSchedulesConditionReferences()
        {
            if (ScheduleCollection is null)
                return;

            // Runs on the UI thread under the lock. Each schedule's references are cleared and
            // rebuilt for every condition, so the work grows with schedules times conditions.
            // IsChecked reflects whether the schedule's GUID list contains that condition.
            await Utilities.StartOnUIThread(() =>
                {
                    lock (_lockScheduleCollection)
                    {
                        foreach (var scheduleRecord in ScheduleCollection)
                        {
                            scheduleRecord.ConditionReferences.Clear();
                            foreach (var condition in ConditionsCollection)
                            {
                                var conditionReference = new ConditionRecordReference()
                                {
                                    GUID = condition.GUID,
                                    IsChecked = scheduleRecord.ConditionRecordGuidCollection.Contains(condition.GUID),
                                    Name = condition.Name
                                };
                                scheduleRecord.ConditionReferences.Add(conditionReference);
                            }
                        }
                    }
                }
            );
        }

        /// <summary>
        /// Disables the passed record, then disables and removes every selected record. A passed
        /// record that is not selected stays in the collection but disabled.
        /// </summary>
        internal static void DeleteSchedule(ScheduleRecord scheduleRecord)
        {
            scheduleRecord.IsEnabled = false;

            lock (_lockScheduleCollection)
            {
                // ToList takes a snapshot, because removing items while enumerating the Where
                // query directly would throw an exception.
                var selectedList = ScheduleCollection?.Where(static p => p.IsSelected)?.ToList();

                if (selectedList is not null && selectedList.Any())
                {
                    foreach (var schedule in selectedList)
                    {
                        schedule.IsEnabled = false;
                        ScheduleCollection?.Remove(schedule);
                    }
                }
            }
        }

        /// <summary>
        /// Add, Change and Delete rebuild the references first. A Delete then also strips the
        /// deleted GUID from the schedules.
        /// </summary>
        internal static async Task HandleConditionEvent(ConditionEventArgs args)
        {
            if (args.Type is ConditionEventType.Add or ConditionEventType.Change or ConditionEventType.Delete)
                await UpdateSchedulesConditionReferences();

            if (args.Type is ConditionEventType.Delete)
                HandleConditionDeleted(args.ConditionRecord.GUID);
        }

        /// <summary>
        /// Removes the GUID from each schedule that lists it. An enabled schedule left with no
        /// conditions is disabled.
        /// </summary>
        internal static void HandleConditionDeleted(string guid)
        {
            lock (_lockScheduleCollection)
            {
                foreach (ScheduleRecord scheduleRecord in ScheduleCollection.Where(p => p.ConditionRecordGuidCollection.Contains(guid)))
                {
                    scheduleRecord.ConditionRecordGuidCollection.Remove(guid);
                    if (scheduleRecord.IsEnabled && !scheduleRecord.ConditionRecordGuidCollection.Any())
                        scheduleRecord.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Enabling executes the schedule with the event's condition list, and disabling cancels
        /// it. The error check runs after either branch, so a schedule with errors logs the warning
        /// even when it is being cancelled.
        /// </summary>
        internal static void HandleScheduleEnabledChangedEvent(ScheduleEventArgs args)
        {
            if (args.ScheduleRecord.IsEnabled)
            {
                ScheduleManager.ExecuteSchedule(args.ScheduleRecord, args.ConditionList);
            }
            else
            {
                ScheduleManager.CancelSchedule(args.ScheduleRecord);
            }

            if (args.ScheduleRecord.HasErrors)
                ModuleICAP.Instance.EventLogger.EventLogWrite(Framework.Utilities.EventLog.EventType.Warning, $"Can't start schedule due to errors, {args.ScheduleRecord.GetAggregateErrorString()}", false, nameof(HandleScheduleEnabledChangedEvent));
        }
    }
}
