using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Helpers;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models
{
    /// <summary>
    /// Immutable DateTime struct for storing MinimumDateTime, MaximumDateTime, StartDateTime, EndDateTime
    /// </summary>
    [SuppressMessage("Design", "CA1051:Do not declare visible instance fields", Justification = "Add assertion")]
    internal readonly record struct TimelineDateTimes : IEquatable<TimelineDateTimes>
    {
        private readonly TimeRange _Data_TimeRange;
        private readonly TimeRange _Timeline_TimelineView_TimeRange;

        /// <summary>
        /// DateTime constructor
        /// </summary>
        /// <param name="dataTimeRange">The underlying data time range.</param>
        /// <param name="timelineViewTimeRange">The time range of the Timeline slider.</param>
        internal TimelineDateTimes(TimeRange dataTimeRange, TimeRange timelineViewTimeRange)
        {
            // Both fields get a placeholder range first. The init setters on the following lines
            // replace it, so the placeholder is never seen after construction.
            _Data_TimeRange = new TimeRange(DateTime.MinValue, DateTime.MinValue);
            _Timeline_TimelineView_TimeRange = new TimeRange(DateTime.MinValue, DateTime.MinValue);
            DataTimeRange = dataTimeRange;
            TimelineViewTimeRange = timelineViewTimeRange;
        }

        /// <summary>
        /// DateTime constructor
        /// </summary>
        /// <param name="minimumDateTime">The minimum DateTime for the underlying data time range.</param>
        /// <param name="maximumDateTime">The maximum DateTime for the underlying data time range.</param>
        /// <param name="startDateTime">The start DateTime for the Timeline slider time range.</param>
        /// <param name="endDateTime">The end DateTime for the Timeline slider.</param>
        internal TimelineDateTimes(DateTime minimumDateTime, DateTime maximumDateTime, DateTime startDateTime, DateTime endDateTime)
        {
            // The same placeholder assignment as in the other constructor, replaced by the
            // properties below.
            _Data_TimeRange = new TimeRange(DateTime.MinValue, DateTime.MinValue);
            _Timeline_TimelineView_TimeRange = new TimeRange(DateTime.MinValue, DateTime.MinValue);
            DataTimeRange = new TimeRange(minimumDateTime, maximumDateTime);
            TimelineViewTimeRange = new TimeRange(startDateTime, endDateTime);
        }

        /// <summary>
        /// A time range that describes the bounds of the underlying data. The Timeline's data time range.
        /// </summary>
        internal TimeRange DataTimeRange { get => _Data_TimeRange; init => _Data_TimeRange = value; }

        /// <summary>
        /// The time range, usually shorter than the DataTimeRange that defines what the user currently sees
        /// on the Timeline's slider control, and how the Timeline is rendered.
        /// </summary>
        internal TimeRange TimelineViewTimeRange { get => _Timeline_TimelineView_TimeRange; init => _Timeline_TimelineView_TimeRange = value; }

        /// <summary>
        /// The start DateTime for the <seealso cref="TimelineViewTimeRange"/> property.
        /// </summary>
        internal DateTime StartDateTime => TimelineViewTimeRange.Start;

        /// <summary>
        /// The end DateTime for the <seealso cref="TimelineViewTimeRange"/> property.
        /// </summary>
        internal DateTime EndDateTime => TimelineViewTimeRange.End;

        /// <summary>
        /// The start DateTime for the <seealso cref="DataTimeRange"/> time range (also known as the minimum DateTime).
        /// </summary>
        internal DateTime MinimumDateTime => DataTimeRange.Start;

        /// <summary>
        /// The end DateTime for the <seealso cref="DataTimeRange"/> time range (also known as the maximum DateTime).
        /// </summary>
        internal DateTime MaximumDateTime => DataTimeRange.End;

        /// <summary>
        /// Returns a new DateTimes struct for Forward or Backward time animation and/or TimelineViewTimeRange
        /// scale with center coordinate changes.
        /// </summary>
        /// <param name="centerDateTime">
        /// The incrementAmount for a time animation or because the user dragged, reset,
        /// or defaulted the TimelineViewTimeRange control.
        /// </param>
        /// <param name="timelineScaleType">
        /// Indicates the time scale viewing for: Configurable hour and Configurable day.
        /// </param>
        /// <returns>new TimelineDateTimes struct to use with the Timeline.</returns>
        internal TimelineDateTimes GetTimelineDateTimesBasedOnCenterAndScaleType(DateTime centerDateTime, TimelineScaleType timelineScaleType)
        {
            // The local function reads the data bounds from this copy, so the returned struct
            // always keeps this instance's DataTimeRange and only the view moves.
            TimelineDateTimes self = this;
            // FullExtent makes the view as long as the data range but centers it on
            // centerDateTime, so it extends past the data unless the center is the data midpoint.
            // Any other scale type throws.
            return timelineScaleType switch
            {
                TimelineScaleType.Configurable1Hour or
                TimelineScaleType.Configurable2Hour or
                TimelineScaleType.Configurable4Hour or
                TimelineScaleType.Configurable8Hour or
                TimelineScaleType.Configurable12Hour or
                TimelineScaleType.Configurable1Day or
                TimelineScaleType.Configurable7Day or
                TimelineScaleType.Configurable14Day =>
                    CreateTimelineDateTimesForConfigurableScaleTypes(centerDateTime,
                                                    timelineScaleType.GetTicks() / 2),
                TimelineScaleType.FullExtent =>
                    CreateTimelineDateTimesForConfigurableScaleTypes(centerDateTime,
                                                    DataTimeRange.GetTimeSpanForStartAndEnd().Ticks / 2),
                _ => throw new ArgumentOutOfRangeException(nameof(timelineScaleType), timelineScaleType, null),
            };

            TimelineDateTimes CreateTimelineDateTimesForConfigurableScaleTypes(DateTime centerDateTime,
                                                                               long halfOfConfigurableScaleTypeTicks)
            {
                // This is rebuilt from the same start and end, so the data bounds pass through
                // unchanged.
                TimeRange timeRangeMinAndMaxDateTimes = new(self.MinimumDateTime, self.MaximumDateTime);

                // Each side of the center moves by half the span. If GetTicks gives two hours for
                // Configurable2Hour, a center of 12:00 yields 11:00 to 13:00. Halving an odd tick
                // count drops one tick, and AddTicks throws ArgumentOutOfRangeException if either
                // end falls outside the DateTime range. The result is not clamped to the data
                // range.
                TimeRange timeRangeStartAndEndDateTimes = new(centerDateTime.AddTicks(-halfOfConfigurableScaleTypeTicks),
                                                              centerDateTime.AddTicks(halfOfConfigurableScaleTypeTicks));

                // A new struct is returned, and this instance is left unchanged.
                return new TimelineDateTimes(timeRangeMinAndMaxDateTimes, timeRangeStartAndEndDateTimes);
            }
        }
    }
}
