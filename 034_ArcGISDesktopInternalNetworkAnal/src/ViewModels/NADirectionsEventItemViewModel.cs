/*
 * Wraps one directions point feature as a read-only event item holding its sequence as ID, its
 * text and an optional arrival clock time.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    internal sealed class NADirectionsEventItemViewModel : ViewModelBase
    {
        public NADirectionsEventItemViewModel(NADirectionsPointFeature feature)
        {
            ID = feature.Sequence;
            DisplayText = feature.DisplayText;

            if (feature.ArrivalTime.HasValue)
            {
                // The file time becomes local clock time, then is shifted by the optional UTC
                // offset in minutes; with no offset, the local time is kept.
                var val = DateTimeOffset.FromFileTime(feature.ArrivalTime.Value);
                if (feature.ArrivalUTCOffset.HasValue)
                {
                    val = val.AddMinutes(feature.ArrivalUTCOffset.Value);
                }
                // Only hour, minute and second survive, placed on the base date of
                // DateTime.FromOADate(0). A shifted value of 14:05:30 on any day becomes 14:05:30
                // on that base date, so equal clock times on different days compare equal.
                DateTime time = DateTime.FromOADate(0);
                ArrivalTime = new DateTime(time.Year, time.Month, time.Day, val.DateTime.Hour,
                val.DateTime.Minute, val.DateTime.Second);
            }
        }

        public long ID { get; }

        public string DisplayText { get; }

        public DateTime? ArrivalTime { get; }
    }
}
