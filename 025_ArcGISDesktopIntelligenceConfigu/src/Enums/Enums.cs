/*
 * Timeline enumerations for display scales from minute up to decade plus full extent, lanes
 * collapsed or split per layer, and the active mouse tool. Each scale and lane member has a
 * LocalizableDescription that names the Resources key for its display text.
 */
using ArcGIS.Desktop.Intelligence.Attributes;
using ArcGIS.Desktop.Intelligence.Configuration.Properties;

namespace ArcGIS.Desktop.Intelligence.Configuration.Enums
{
    /// <summary>
    /// The members run from finest to coarsest, with FullExtent last, so their implicit values 0 to
    /// 8 follow that order.
    /// </summary>
    public enum TimelineScaleType
    {
        [LocalizableDescription("EnumTimelineScaleTypeMinute", typeof(Resources))]
        Minute, 
        [LocalizableDescription("EnumTimelineScaleTypeQuarterHour", typeof(Resources))]
        QuarterHour,
        [LocalizableDescription("EnumTimelineScaleTypeHour", typeof(Resources))]
        Hour,
        [LocalizableDescription("EnumTimelineScaleTypeDay", typeof(Resources))]
        Day,
        [LocalizableDescription("EnumTimelineScaleTypeWeek", typeof(Resources))]
        Week,
        [LocalizableDescription("EnumTimelineScaleTypeMonth", typeof(Resources))]
        Month,
        [LocalizableDescription("EnumTimelineScaleTypeYear", typeof(Resources))]
        Year,
        [LocalizableDescription("EnumTimelineScaleTypeDecade", typeof(Resources))]
        Decade,
        [LocalizableDescription("EnumTimelineScaleTypeFullExtent", typeof(Resources))]
        FullExtent
    }

    /// <summary>
    /// Collapsed is 0, so it is the default value of an unset field.
    /// </summary>
    public enum TimelineLaneOption
    {
        [LocalizableDescription("EnumTimelineLaneOptionCollapsed", typeof(Resources))]
        Collapsed = 0, 
        [LocalizableDescription("EnumTimelineLaneOptionPerLayer", typeof(Resources))]
        PerLayer = 1
    }

    /// <summary>
    /// The values start at 1, so a default of 0 matches no mode.
    /// </summary>
    public enum TimelineMouseMode
    {
        Pan = 1,
        Select = 2,
        Zoom = 3
    }
}
