using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Intelligence.Properties;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	/// <summary>
	/// The selectable calendar views.
	/// </summary>
	public enum TimelineScaleType
	{
		/// <summary>
		/// Declared finest to coarsest, so values rise with span: Minute is 0, Decade is 7.
		/// </summary>
		[LocalizableDescription("EnumTimelineScaleTypeMinute", typeof(Resource))]
		Minute,
		[LocalizableDescription("EnumTimelineScaleTypeQuarterHour", typeof(Resource))]
		QuarterHour,
		[LocalizableDescription("EnumTimelineScaleTypeHour", typeof(Resource))]
		Hour,
		[LocalizableDescription("EnumTimelineScaleTypeDay", typeof(Resource))]
		Day,
		[LocalizableDescription("EnumTimelineScaleTypeWeek", typeof(Resource))]
		Week,
		[LocalizableDescription("EnumTimelineScaleTypeMonth", typeof(Resource))]
		Month,
		[LocalizableDescription("EnumTimelineScaleTypeYear", typeof(Resource))]
		Year,
		[LocalizableDescription("EnumTimelineScaleTypeDecade", typeof(Resource))]
		Decade,
		/// <summary>
		/// FullExtent (8) is not a fixed time unit, yet sorts after Decade.
		/// </summary>
		[LocalizableDescription("EnumTimelineScaleTypeFullExtent", typeof(Resource))]
		FullExtent,
		/// <summary>
		/// The view spans of fixed length that the timeline view centers on a date (after FullExtent, so the units above keep their values).
		/// </summary>
		Configurable1Hour,
		Configurable2Hour,
		Configurable4Hour,
		Configurable8Hour,
		Configurable12Hour,
		Configurable1Day,
		Configurable7Day,
		Configurable14Day
	}
}
