/*
 * Holds data for a zoom routed event: its start point, zoom width, parent control width and an
 * override width, all stored as given.
 */
using System.Windows;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelineZoomRoutedEventArgs : RoutedEventArgs
	{
		public Point StartPoint { get; }

		public double ZoomWidth { get; }

		public double ParentControlWidth { get; }

		public double OverrideParentControlWidth { get; }

		public TimelineZoomRoutedEventArgs(RoutedEvent routedEvent, Point startPoint, double width, double parentWidth, double overrideParentControlWidth)
			: base(routedEvent)
		{
			StartPoint = startPoint;
			ZoomWidth = width;
			ParentControlWidth = parentWidth;
			OverrideParentControlWidth = overrideParentControlWidth;
		}
	}
}
