/*
 * Turns timeline timespan symbology into display styles. Single-color symbology gives one style,
 * while color-ramp symbology gives several styles sampled along the ramp. Each style carries
 * brushes, an opacity taken from transparency, a thickness and start and end marker flags. Pair
 * building matches each style with a selected style that uses the default selected colors but
 * keeps the source's opacity, thickness, markers and border thickness. The default and default
 * selected styles are built on first request and then reused from static fields.
 */
using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Timelineing;

using System.Collections.Generic;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Models;

internal record TimespanStyle(
    Brush Background,
    Brush Border,
    double Opacity,
    int BorderThickness,
    TimelineTimespanSymbology_Thickness Thickness,
    bool StartMarker,
    bool EndMarker)
{
    /// <summary>
    /// Declaring Border and Background explicitly replaces the record's generated init-only
    /// properties with settable ones, and these fields are seeded from the constructor arguments.
    /// </summary>
    private Brush _border = Border;
    private Brush _background = Background;
    private static TimespanStyle? _defaultTimespanStyle;
    private static TimespanStyle? _selectedTimespanStyle;

    /// <summary>
    /// Maps the thickness setting to a pixel size: Thin 15, Medium 20, Thick 25. Any other value
    /// throws.
    /// </summary>
    public int ThicknessAsInt => Thickness switch
    {
        TimelineTimespanSymbology_Thickness.Thin => 15,
        TimelineTimespanSymbology_Thickness.Medium => 20,
        TimelineTimespanSymbology_Thickness.Thick => 25,
        _ => throw new ArgumentOutOfRangeException(),
    };

    public Brush Border
    {
        get => this._border;
        set => this._border = value;
    }

    public Brush Background
    {
        get => this._background;
        set => this._background = value;
    }

    /// <summary>
    /// The ??= builds the style once and then returns the cached instance. [0] takes the only style
    /// for single-color symbology, or the first ramp sample otherwise.
    /// </summary>
    internal static TimespanStyle DefaultStyle() => _defaultTimespanStyle ??= BuildFromTimelineTimespanSymbology(TimelineTimespanSymbology.DefaultSymbologySettings)[0];

    internal static TimespanStyle DefaultSelectedStyle() => _selectedTimespanStyle ??= BuildFromTimelineTimespanSymbology(TimelineTimespanSymbology.DefaultSelectedSymbologySettings)[0];

    internal static List<TimespanStylePair> BuildTimespanStylePairFromTimelineTimespanSymbology(TimelineTimespanSymbology timespanSymbology, int borderThickness = 1, IColorMgmtArgsInterop? colorMgmtArgsInterop = null)
    {
        var pairs = new List<TimespanStylePair>();
        var styles = BuildFromTimelineTimespanSymbology(timespanSymbology, borderThickness, colorMgmtArgsInterop);
        foreach (var style in styles)
        {
            var selectedStyle = BuildSelectedFromTimelineTimespanSymbology(style);
            pairs.Add((TimespanStylePair)(style, selectedStyle));
        }
        return pairs;
    }

    internal static List<TimespanStyle> BuildFromTimelineTimespanSymbology(TimelineTimespanSymbology timespanSymbology, int borderThickness = 1, IColorMgmtArgsInterop? colorMgmtArgsInterop = null)
    {
        return timespanSymbology.SymbologyType == TimelineSymbolStyleType.ColorRamp ?
        _buildColorRampTimespanStyles(timespanSymbology, borderThickness, colorMgmtArgsInterop: colorMgmtArgsInterop) :
        new List<TimespanStyle>(1) { _buildSingleTimespanStyleWithOverride(timespanSymbology, timespanSymbology.SingleColor, borderThickness) };
    }

    /// <summary>
    /// The with expression copies the default selected style, so only the listed members come from
    /// the source style and the colors stay those of the default selected symbology.
    /// </summary>
    private static TimespanStyle BuildSelectedFromTimelineTimespanSymbology(TimespanStyle timespanStyle) =>
        DefaultSelectedStyle() with
        {
            Opacity = timespanStyle.Opacity,
            Thickness = timespanStyle.Thickness,
            StartMarker = timespanStyle.StartMarker,
            EndMarker = timespanStyle.EndMarker,
            BorderThickness = timespanStyle.BorderThickness,
        };

    private static List<TimespanStyle> _buildColorRampTimespanStyles(
        TimelineTimespanSymbology timespanSymbology,
        int borderThickness = 1,
        int classBreaks = 11,
        IColorMgmtArgsInterop? colorMgmtArgsInterop = null)
    {
        var styles = new List<TimespanStyle>();

        // If no color settings are passed, they are read from the active view.
        colorMgmtArgsInterop ??= Utilities.CreateColorSettingsArgsFromActiveView(false);

        // Values outside 1 to 100 fall back to 11.
        classBreaks = classBreaks < 1 || classBreaks > 100
            ? 11
            : classBreaks;

        // Starting at 1 and stopping before classBreaks yields classBreaks − 1 styles and skips
        // both ramp ends. With 11 this gives 10 styles at positions 1/11 through 10/11.
        for (var i = 1; i < classBreaks; i++)
        {
            var color = ColorHelper.GetRampColor(timespanSymbology.ColorRamp, (double)i / classBreaks, colorMgmtArgsInterop);
            styles.Add(_buildSingleTimespanStyleWithOverride(timespanSymbology, color, borderThickness));
        }
        return styles;
    }

    private static TimespanStyle _buildSingleTimespanStyleWithOverride(
        TimelineTimespanSymbology timespanSymbology,
        CIMColor overrideColor,
        int borderThickness = 1)
    {
        var colorToUse = timespanSymbology.SingleColor;
        // A null override falls back to the symbology's single color.
        if (overrideColor is not null)
        {
            colorToUse = overrideColor;
        }

        // Transparency is a percentage, so 30 gives an opacity of 0.7. Clamping keeps out-of-range
        // input within 0 to 1, so 150 gives 0 and −5 gives 1.
        var opacityToUse = (100.0 - Math.Clamp(timespanSymbology.Transparency, 0, 100)) / 100;
        // The start and end flags are set independently, so BothBeginningAndEnd sets both and any
        // other boundary value leaves them false.
        var willHaveStartMarker = timespanSymbology.Boundaries is TimeSpanSymbolBoundary.BeginningOnly or TimeSpanSymbolBoundary.BothBeginningAndEnd;
        var willHaveEndMarker = timespanSymbology.Boundaries is TimeSpanSymbolBoundary.EndOnly or TimeSpanSymbolBoundary.BothBeginningAndEnd;

        // make a copy
        var backgroundBrush = WPFHelper.GetSolidColorBrushAsFrozen(colorToUse);
        // Background and border get separate brush objects from the same color, so replacing one
        // through its setter leaves the other unchanged.
        var borderBrush = WPFHelper.GetSolidColorBrushAsFrozen(colorToUse);

        return new TimespanStyle(backgroundBrush, borderBrush, opacityToUse, borderThickness, timespanSymbology.Thickness, willHaveStartMarker, willHaveEndMarker);
    }
}
