/*
 * A combo box entry pairing display text, which is handed to the base ComboBoxItem, with a fixed
 * TimelineScaleType Value.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Configuration.Enums;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal sealed class TimelineTimeExtentItem : ComboBoxItem
    {
        internal TimelineScaleType Value { get; }

        internal TimelineTimeExtentItem(TimelineScaleType timelineScaleType, string text)
            : base(text)
        {
            Value = timelineScaleType;
        }
    }
}
