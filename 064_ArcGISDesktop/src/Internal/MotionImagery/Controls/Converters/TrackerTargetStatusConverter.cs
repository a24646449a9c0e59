/*
 * Maps a tracker status value to its icon for one-way WPF binding; input of any other type gets no
 * icon, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.MotionImagery.ObjectTracking;

namespace ArcGIS.Desktop.Internal.MotionImagery.Controls.Converters
{
	/// <summary>
	/// Converts the Video Object Tracker's status to the associated icon.
	/// </summary>
	internal sealed class TrackerTargetStatusConverter : IValueConverter
	{
		public object Convert(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture)
		{
			if (value is VideoObjectTrackerStatus status)
				return VideoObjectTrackerStatusIcon.GetStatusIcon(status);
			// Null or non-status input yields null instead of throwing.
			return null;
		}

		public object ConvertBack(
			object value,
			Type targetType,
			object parameter,
			CultureInfo culture) => throw new NotSupportedException();
	}
}
