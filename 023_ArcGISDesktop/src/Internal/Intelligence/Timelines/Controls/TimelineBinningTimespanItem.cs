/*
 * A combo box entry that passes its display text to the base item and exposes the
 * TimelineScaleType it represents as the read-only Value.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineBinningTimespanItem : ComboBoxItem
	{
		internal TimelineScaleType Value { get; }

		internal TimelineBinningTimespanItem(TimelineScaleType timelineScaleType, string text) : base(text)
		{
			Value = timelineScaleType;
		}
	}
}
