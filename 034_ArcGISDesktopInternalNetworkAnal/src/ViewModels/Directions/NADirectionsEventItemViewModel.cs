/*
 * Turns directions point features into read-only view models for binding. Each maneuver item takes
 * its sequence ID, text, type and route day from its feature. It also gets an arrival time,
 * shifted by the feature's UTC offset and cut down to time of day, and distance and time totals.
 * Each event feature becomes a child event item with the same arrival-time handling. When a stop
 * is supplied, its service, wait and violation minutes and its time-window bounds are copied too.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Directions;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Directions
{
    /// <summary>
    /// Contains display logic used to bind to views
    /// </summary>
    internal sealed class NADirectionsEventItemViewModel : ViewModelBase
    {
        public NADirectionsEventItemViewModel(NADirectionsPointFeature feature)
        {
            ID = feature.Sequence;
            DisplayText = feature.DisplayText;
            if (feature.ArrivalTime != null)
            {
                // The file-time value becomes a local DateTimeOffset, which the feature's offset
                // in minutes then shifts.
                var arrivalTime = DateTimeOffset.FromFileTime((long)feature.ArrivalTime);
                if (feature.ArrivalUTCOffset != null)
                {
                    // The offset is applied only when present, so a missing offset leaves the
                    // converted time unchanged.
                    arrivalTime = arrivalTime.AddMinutes((double)feature.ArrivalUTCOffset);
                }
                // Only hour, minute and second are kept, placed on the OLE Automation base date
                // (30 December 1899). For example, 14:05:30 on any day becomes 1899-12-30
                // 14:05:30, so views show the time of day alone.
                var minimumDate = DateTime.FromOADate(0);
                ArrivalTime = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, arrivalTime.DateTime.Hour, arrivalTime.DateTime.Minute, arrivalTime.DateTime.Second);
            }
        }

        public long ID { get; }

        public string DisplayText { get; }

        public DateTime? ArrivalTime { get; }
    }

    internal sealed class NADirectionsItemViewModel : ViewModelBase
    {
        public NADirectionsItemViewModel(NADirectionsPointFeature feature, IEnumerable<NADirectionsPointFeature> events, NADirectionsStopFeature stop)
        {
            ID = feature.Sequence;
            DisplayText = feature.DisplayText;
            DirectionType = feature.DirectionType;
            var eventItems = new List<NADirectionsEventItemViewModel>();
            foreach (var featureEvent in events)
            {
                eventItems.Add(new NADirectionsEventItemViewModel(featureEvent));
            }
            Events = eventItems;
            // A missing offset counts as zero minutes. The same value shifts the arrival time and
            // both time-window bounds.
            var offset = feature.ArrivalUTCOffset.GetValueOrDefault();
            if (feature.ArrivalTime != null)
            {
                var arrivalTime = DateTimeOffset.FromFileTime((long) feature.ArrivalTime);
                arrivalTime = arrivalTime.AddMinutes(offset);
                var minimumDate = DateTime.FromOADate(0);
                ArrivalTime = new DateTime(minimumDate.Year, minimumDate.Month, minimumDate.Day, arrivalTime.DateTime.Hour, arrivalTime.DateTime.Minute, arrivalTime.DateTime.Second);
            }
            RouteDay = feature.RouteDay;
            double totalDistance = 0;
            double totalTime = 0;
            // With a null stop, the service, wait, violation and time-window properties stay null.
            if (stop != null)
            {
                if (stop.AddedDistance != null)
                {
                    // The stop's added distance seeds the total before line meters are added.
                    totalDistance += (double)stop.AddedDistance;
                }
                ServiceMinutes = stop.ServiceTime;
                WaitMinutes = stop.WaitTime;
                ViolationMinutes = stop.ViolationTime;
                if (stop.TimeWindowStart != null)
                {
                    var twStart = DateTimeOffset.FromFileTime((long) stop.TimeWindowStart);
                    // Unlike ArrivalTime, time-window bounds keep their full date after the offset
                    // is applied.
                    TimeWindowStart = twStart.AddMinutes(offset).DateTime;
                }
                if (stop.TimeWindowEnd != null)
                {
                    var twEnd = DateTimeOffset.FromFileTime((long) stop.TimeWindowEnd);
                    TimeWindowEnd = twEnd.AddMinutes(offset).DateTime;
                }
            }
            // A null line collection contributes nothing, so the totals may come only from the
            // stop.
            if (feature.Lines != null)
            {
                foreach (var line in feature.Lines)
                {
                    totalDistance += line.Meters;
                    totalTime += line.Minutes;
                }
            }
            // Zero totals leave Meters and Minutes null, so views show nothing rather than 0. For
            // example, lines of 120 and 80 meters plus an added distance of 50 give Meters = 250.
            if (totalDistance > 0)
                Meters = totalDistance;
            if (totalTime > 0)
                Minutes = totalTime;
        }

        public long ID { get; }

        public int DirectionType { get; }

        public string DisplayText { get; }

        public DateTime? ArrivalTime { get; }

        public double? Meters { get; }

        public double? Minutes { get; }

        public DateTime? RouteDay { get; }

        public DateTime? TimeWindowStart { get; }

        public DateTime? TimeWindowEnd { get; }

        public double? ServiceMinutes { get; }

        public double? WaitMinutes { get; }

        public double? ViolationMinutes { get; }

        /// <summary>
        /// Holds one event item per event feature, in the order the events were enumerated.
        /// </summary>
        public IReadOnlyList<NADirectionsEventItemViewModel> Events { get; }
    }
}
