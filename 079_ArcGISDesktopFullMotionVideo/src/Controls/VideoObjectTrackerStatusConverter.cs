/*
 * Converts a video object tracker status into its icon for WPF bindings, and gives null for any
 * other value; converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace ArcGIS.Desktop.FullMotionVideo.Controls
{
	
	internal sealed class VideoObjectTrackerStatusConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is VideoObjectTrackerStatus status)
				//will return null if no icon exist
				return VideoObjectTrackerStatusIcon.GetStatusIcon(status);
			return null;
		}


		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Any attempt to write a value back through the binding throws here.
			throw new NotSupportedException();
		}
	}
}
