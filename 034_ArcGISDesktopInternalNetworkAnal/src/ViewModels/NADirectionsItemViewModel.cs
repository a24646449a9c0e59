/*
 * Builds the read-only view model for one directions maneuver from a point feature, the event
 * features that belong to it and an optional stop. It copies the feature's sequence, text and
 * direction type and wraps each event in an NADirectionsEventItemViewModel. Arrival and
 * time-window file times are converted using the feature's UTC offset. Distance and time are
 * totaled over the feature's lines, plus any distance the stop adds.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    internal sealed class NADirectionsItemViewModel : ViewModelBase
    {
        public NADirectionsItemViewModel(NADirectionsPointFeature feature, IEnumerable<NADirectionsPointFeature> events, NADirectionsStopFeature stop)
        {
            ID = feature.Sequence;
            DisplayText = feature.DisplayText;

            DirectionType = feature.DirectionType;

            // The events sequence is enumerated once and copied, so later changes to the source do
            // not reach Events.
            var eventsVM = new List<NADirectionsEventItemViewModel>();
            foreach (var e in events)
            {
                eventsVM.Add(new NADirectionsEventItemViewModel(e));
            }
            Events = eventsVM;

            // A missing offset counts as zero here, whereas the event items skip the shift; the
            // same offset is also applied to the stop's time windows.
            var offsetMinutes = feature.ArrivalUTCOffset.GetValueOrDefault();
            if (feature.ArrivalTime.HasValue)
            {
                var val = DateTimeOffset.FromFileTime(feature.ArrivalTime.Value);
                val = val.AddMinutes(offsetMinutes);
                // As in the event items, only the clock time is kept, on the
                // DateTime.FromOADate(0) base date, while the time windows below keep their full
                // date.
                DateTime time = DateTime.FromOADate(0);
                ArrivalTime = new DateTime(time.Year, time.Month, time.Day, val.DateTime.Hour,
                val.DateTime.Minute, val.DateTime.Second);
            }

            double meters = 0;
            double minutes = 0;
            if (stop != null)
            {
                if (stop.AddedDistance.HasValue)
                {
                    // Only the stop's added distance joins the total; the stop's service, wait and
                    // violation times stay in their own properties and never feed Minutes.
                    meters += stop.AddedDistance.Value;
                }
                ServiceMinutes = stop.ServiceTime;
                WaitMinutes = stop.WaitTime;
                ViolationMinutes = stop.ViolationTime;
                if (stop.TimeWindowStart.HasValue)
                {
                    var val = DateTimeOffset.FromFileTime(stop.TimeWindowStart.Value);
                    TimeWindowStart = val.AddMinutes(offsetMinutes).DateTime;
                }
                if (stop.TimeWindowEnd.HasValue)
                {
                    var val = DateTimeOffset.FromFileTime(stop.TimeWindowEnd.Value);
                    TimeWindowEnd = val.AddMinutes(offsetMinutes).DateTime;
                }
            }

            if (feature.Lines != null)
            {
                foreach (NADirectionsLineFeature line in feature.Lines)
                {
                    meters += line.Meters;
                    minutes += line.Minutes;
                }
            }
            // Totals of zero or less leave Meters and Minutes null. For example, a stop with no
            // added distance and a feature with no lines gives null for both, not 0.
            if (meters > 0)
            {
                Meters = meters;
            }
            if (minutes > 0)
            {
                Minutes = minutes;
            }
        }

        public long ID { get; }

        public int DirectionType { get; }

        public string DisplayText { get; }

        public DateTime? ArrivalTime { get; }

        public double? Meters { get; }

        public double? Minutes { get; }

        public DateTime? TimeWindowStart { get; }

        public DateTime? TimeWindowEnd { get; }

        public double? ServiceMinutes { get; }

        public double? WaitMinutes { get; }

        public double? ViolationMinutes { get; }

        public IReadOnlyList<NADirectionsEventItemViewModel> Events { get; }
    }
}
