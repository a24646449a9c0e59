/*
 * Carries a timeline's adjusted start and end times, whether moving up or down to features is
 * possible, and a validity flag, with implicit tuple conversions both ways.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

internal record struct TimelineViewAdjustmentResult(
    TimeRangeNullable StartAndEndDateTimes,
    (bool MoveUpwards, bool MoveDownwards) CanMoveToFeatures,
    bool ValidResult = true
) {
    public static implicit operator (TimeRangeNullable, (bool, bool), bool)(TimelineViewAdjustmentResult value) =>
        (value.StartAndEndDateTimes, value.CanMoveToFeatures, value.ValidResult);

    /// <summary>
    /// Tuple items map by position: range, move flags, validity.
    /// </summary>
    public static implicit operator TimelineViewAdjustmentResult((TimeRangeNullable, (bool, bool), bool) value) =>
        new (value.Item1, value.Item2, value.Item3);

    /// <summary>
    /// Property, so each read builds a new value: default range, no moves, marked invalid.
    /// </summary>
    public static TimelineViewAdjustmentResult DefaultInvalidResult =>
        new (default, (false, false), false);
}
