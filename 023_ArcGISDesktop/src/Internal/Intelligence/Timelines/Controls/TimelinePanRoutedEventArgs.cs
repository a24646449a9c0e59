/*
 * Holds data for a pan routed event: the point delta of the drag plus the control's width and
 * height, all stored as given.
 */
using System.Windows;
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal sealed class TimelinePanRoutedEventArgs : RoutedEventArgs
	{
		public Point PointDelta { get; }

		public double ControlWidth { get; }

		public double ControlHeight { get; }

		public TimelinePanRoutedEventArgs(RoutedEvent routedEvent, Point delta, double width, double height)
			: base(routedEvent)
		{
			PointDelta = delta;
			ControlWidth = width;
			ControlHeight = height;
		}
	}
}
