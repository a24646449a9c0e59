/*
 * Holds display settings for line-of-sight drawing and for elevation profile charts as two plain
 * option classes. Every property starts from a default read from SettingsHelper.MappingSettings
 * when an instance is built, so each new instance picks up whatever those defaults are at that
 * moment. Each class also has a copy constructor that takes the defaults first and then overwrites
 * every property from the given instance.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core
{
    /// <summary>
    /// Colors, line width and three switches for drawing line-of-sight results; the auto-properties
    /// do no checks, so a negative LineWidth or a null color is stored as given.
    /// </summary>
    public class LineOfSightOptions
    {
        /// <summary>
        /// These initializers run once per construction, so later reassigning a mapping default
        /// leaves existing instances holding the value they read.
        /// </summary>
        public CIMColor VisibleColor { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightVisibleColor;
        public CIMColor NotVisibleColor { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightNotVisibleColor;
        public CIMColor OutOfRangeColor { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightOutOfRangeColor;
        public CIMColor WireframeColor { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightWireframeColor;
        public double LineWidth { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightLineWidth;
        public bool ExtendLines { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightExtendLines;
        public bool ShowEditOverlay { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightShowEditOverlay;
        public bool ShowIntersectionDistance { get; set; } = SettingsHelper.MappingSettings.DefaultLineOfSightShowIntersectionDistance;

        public LineOfSightOptions() { }

        /// <summary>
        /// Property initializers run before this body, so a null copy yields an instance with the
        /// current defaults instead of throwing; otherwise all eight properties are taken from
        /// copy.
        /// </summary>
        public LineOfSightOptions(LineOfSightOptions copy)
        {
            if (copy != null)
            {
                VisibleColor = copy.VisibleColor;
                NotVisibleColor = copy.NotVisibleColor;
                OutOfRangeColor = copy.OutOfRangeColor;
                WireframeColor = copy.WireframeColor;
                LineWidth = copy.LineWidth;
                ExtendLines = copy.ExtendLines;
                ShowEditOverlay = copy.ShowEditOverlay;
                ShowIntersectionDistance = copy.ShowIntersectionDistance;
            }
        }
    }

    /// <summary>
    /// Chart colors and six switches for which elevation and slope statistics are shown, each
    /// filled from the profile chart defaults.
    /// </summary>
    public class ElevationProfileOptions
    {
        public CIMColor BackgroundColor { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartBackgroundColor;
        public CIMColor LineColor { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartLineColor;
        public CIMColor GraphColor { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartGraphColor;
        public CIMColor HighlightColor { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartHighlightColor;
        public bool ShowMinimumElevation { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowMinElevation;
        public bool ShowMaximumElevation { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowMaxElevation;
        public bool ShowAverageElevation { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowAverageElevation;
        public bool ShowElevationChange { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowElevationChange;
        public bool ShowMaximumSlope { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowMaxSlope;
        public bool ShowAverageSlope { get; set; } = SettingsHelper.MappingSettings.DefaultProfileChartShowAverageSlope;

        public ElevationProfileOptions() { }
        /// <summary>
        /// Same pattern as the line-of-sight copy constructor: null falls back to the defaults,
        /// otherwise all ten properties are taken from copy.
        /// </summary>
        public ElevationProfileOptions(ElevationProfileOptions copy)
        {
            if (copy != null)
            {
                BackgroundColor = copy.BackgroundColor;
                LineColor = copy.LineColor;
                GraphColor = copy.GraphColor;
                HighlightColor = copy.HighlightColor;
                ShowMinimumElevation = copy.ShowMinimumElevation;
                ShowMaximumElevation = copy.ShowMaximumElevation;
                ShowAverageElevation = copy.ShowAverageElevation;
                ShowElevationChange = copy.ShowElevationChange;
                ShowMaximumSlope = copy.ShowMaximumSlope;
                ShowAverageSlope = copy.ShowAverageSlope;
            }
        }
    }
}
