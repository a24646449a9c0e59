namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

/// <summary>
/// A timespan's default style with the style it takes when selected, made from a (default, selected) pair (by cast or as an argument).
/// </summary>
internal record TimespanStylePair(TimespanStyle DefaultStyle, TimespanStyle SelectedStyle)
{
    public static implicit operator TimespanStylePair((TimespanStyle DefaultStyle, TimespanStyle SelectedStyle) pair) =>
        new(pair.DefaultStyle, pair.SelectedStyle);
}
